/*
 * Shows the logo once: OnAnimEnd sets a static flag, hides the parent object and loads scene 1.
 */
using UnityEngine;

public class LogoAnim : MonoBehaviour
{
	public static bool OnAnimDone;
	private void Awake()
	{
		// The static flag outlives scene loads, so coming back to this scene hides the logo at
		// once.
		if (OnAnimDone)
		{
			base.gameObject.transform.parent.gameObject.SetActive(false);
		}
	}
	private void CallAd()
	{
	}
	private void OnAnimEnd()
	{
		OnAnimDone = true;
		base.gameObject.transform.parent.gameObject.SetActive(false);
		Application.LoadLevel(1);
	}
}
