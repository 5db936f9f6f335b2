/*
 * Flips the shared material's "_Color" between white and black at random, forever. Each LogoWait
 * pass picks a color with even odds, waits 0 to 0.8 s (2 to 2.8 s after white), then starts a
 * fresh pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LogoAnimation : MonoBehaviour
{
    public Material MaterialUse;
    // Start is called before the first frame update
    void Start()
    {

        StartCoroutine(LogoWait());
    }

    // Update is called once per frame
    void Update()
    {


    }

    IEnumerator LogoWait()
    {
        int colortype = Random.Range(0, 2);
        float timer = Random.Range(0f, 0.8f);
        if (colortype == 0)
        {
            MaterialUse.SetColor("_Color", Color.white);
            timer = timer + 2;
        }
        else
        {
            MaterialUse.SetColor("_Color", Color.black);
        }
        yield return new WaitForSeconds(timer);
        StartCoroutine(LogoWait());
    }
}
