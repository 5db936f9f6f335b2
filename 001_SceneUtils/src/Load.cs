/*
 * Runs a timed loading sequence each time this object is enabled. If PlayPress is set, it shows
 * the level-selection panel after 10 s, then hides the loading screen 1 s later. Otherwise it
 * loads the scene named after the saved "Level" pref after 10 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class Load : MonoBehaviour
{
    public GameObject LevelSelection;
    public GameObject Loading;
    public bool loading;
    public bool PlayPress;
    public GameObject Character, sword;
    // Start is called before the first frame update
    void OnEnable()
    {

        if (PlayPress)
        {
            StartCoroutine(PlayWait());
            // Clearing the flag means the next enable takes the scene-loading branch unless
            // PlayPress is set again.
            PlayPress = false;
        }
        else
        {
          

            StartCoroutine(LevelSelectionWait());
        }
     

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator PlayWait()
    {
        yield return new WaitForSeconds(10f);
        LevelSelection.SetActive(true);
        LevelSelection.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        if (Character != null && sword != null)
        {
            Character.GetComponent<Animator>().SetTrigger("Walk");
            sword.SetActive(false);
        } 
        StartCoroutine(LoadingDestroyWait());
    }

    IEnumerator LoadingDestroyWait()
    {
        yield return new WaitForSeconds(1f);
        Loading.SetActive(false);
    }

    IEnumerator LevelSelectionWait()
    {
        yield return new WaitForSeconds(10f);
        int Level = PlayerPrefs.GetInt("Level");
        // The scene name is built from the pref; for example, Level 3 gives "Level 3", and a
        // missing pref gives "Level 0".
        string LevelCat = "Level " + Level;
        SceneManager.LoadScene(LevelCat);
      
        StartCoroutine(LoadingEndWait());
    }
    IEnumerator LoadingEndWait()
    {
        yield return new WaitForSeconds(3f);
        Loading.SetActive(false);
    }
}
