// Stand-in for the EasyTween UI animation asset: each call toggles the object's tween between open and closed.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    public bool open;

    public void OpenCloseObjectAnimation()
    {
        open = !open;
    }
}
