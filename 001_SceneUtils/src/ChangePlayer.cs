/*
 * Three seconds after start swaps the Beast object for the Hero, then two seconds later advances
 * the GameManager mission.
 */
using UnityEngine;
using System.Collections;

public class ChangePlayer : MonoBehaviour {
    public GameManager gm;
	void Start () {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        StartCoroutine(FinishWait());
    }

	void Update () {
	
	}

    public GameObject Hero;
    public GameObject Beast;

    IEnumerator FinishWait()
    {
        yield return new WaitForSeconds(3f);
        Hero.SetActive(true);
        Beast.SetActive(false);
        // Chained, so the mission increments five seconds after Start.
        StartCoroutine(GameComplete());
    }

    IEnumerator GameComplete()
    {
        yield return new WaitForSeconds(2f);
        gm.MissionIncrement();
    }
}
