/*
 * Destroys its own game object eight seconds after Start, via a coroutine.
 */
using UnityEngine;
using System.Collections;

public class DestroyItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(DestroyWait());
    }

    IEnumerator DestroyWait()
    {
        yield return new WaitForSeconds(8f);
        Destroy(gameObject);
    }
}
