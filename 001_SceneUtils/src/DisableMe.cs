/*
 * Blinks the object's Image while enabled: hidden for one second, shown for 0.05 seconds, after an
 * initial wait of time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DisableMe : MonoBehaviour {
    public bool destroy;
    public float time = 0.5f;

	// Use this for initialization
	void Start () {
	}

    void OnEnable()
    {
        // Each enable starts a new loop; deactivating the object stops it.
        StartCoroutine(Disable());

    }
	// Update is called once per frame
	void Update () {

	}

    IEnumerator Disable()
    {
        
        yield return new WaitForSeconds(time);



        if (gameObject.GetComponent<Image>().enabled)
        {
            
            time = 1f;
            gameObject.GetComponent<Image>().enabled = false;

        }
        else if(!gameObject.GetComponent<Image>().enabled)
        {
            gameObject.GetComponent<Image>().enabled = true;
            time = 0.05f;
        }

        // Restarts itself, so the loop never ends on its own.
        StartCoroutine(Disable());
    }
}
