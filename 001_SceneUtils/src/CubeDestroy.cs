/*
 * Destroys its own game object three seconds after Start, via a coroutine.
 */
using UnityEngine;
using System.Collections;

public class CubeDestroy : MonoBehaviour {

    // Use this for initialization
    void Start () {
        StartCoroutine(DestroyWait());
    }

    IEnumerator DestroyWait()
    {
        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
    }
}
