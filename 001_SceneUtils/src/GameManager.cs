/*
 * Tracks level progress counters for enemies, missions, boxes, chemicals and game-over score, and
 * turns them into level events. Each increment method bumps its counter and invokes that
 * category's TriggerEvent on the exact call where the counter reaches its total. Several of them
 * also start LEVELDONE when AllKilledComplete is set and enemies, missions and boxes are all done.
 * LEVELDONE and GameOverWait both end in TimeZero, which freezes the game. They also share
 * showAds, which limits them to one interstitial. The class also switches between the third-person
 * and follow cameras for the banana and slow-motion effects.
 */
using Invector.CharacterController;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using ConsoliSchema;

using Firebase.Analytics;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Each event fires once, on the call where its counter reaches its total; for example,
    /// Mission_Trigger fires when MissionsCompleted goes from MissionsTotal - 1 to MissionsTotal.
    /// </summary>
    [SerializeField] public TriggerEvent Enemies_Trigger;
    [SerializeField] public TriggerEvent Mission_Trigger;
    [SerializeField] public TriggerEvent Chemicals_Trigger;
    [SerializeField] public TriggerEvent Boxes_Trigger;
    public int count = 3;
    /// <summary>
    /// Gates both LEVELDONE and the score-based game over; while it is false, the counters still
    /// climb and the per-category triggers still fire.
    /// </summary>
    public bool AllKilledComplete;
    public UIController UI;

    [Header("Level Enemies")]

    public int LevelEnemies;
    public int EnemyDefeated;


    [Header("Missions")]
    public int MissionsCompleted;
    public int MissionsTotal;


    [Header("Boxes")]
    public int TotalBoxes;
    public int BoxesDelivered;

    [Header("Chemicals")]
    public int TotalChemicals;
    public int ChemicalsThrown;


    [Header("Gameover Score")]
    public int GameOverTotal;
    public int GameOverScore;


    public GameObject Character;
    public GameObject ThirdPersonCam;

    public GameObject MainCam;
    public GameObject PlayerUI;

    public UnityEngine.UI.Text ChemicalCount;
    public List<GameObject> TotalLevelEnemies; public GameObject RoadCollider;

    public GameObject[] Suspects;


    [System.Serializable]
    public class TriggerEvent : UnityEvent { } public void BananaCamera(GameObject obj)
    {
        ThirdPersonCam.SetActive(false);
        MainCam.SetActive(true);
        MainCam.GetComponent<SmoothFollow>().target = obj.transform;

    }

    public void BananaCameraOff()
    {

        ThirdPersonCam.SetActive(true);
        MainCam.SetActive(false);
        MainCam.GetComponent<SmoothFollow>().target = null;
        Character.GetComponent<vTopDownController>().timeScale = 1;
    }

    bool showAds;
    // Start is called before the first frame update
    void Start()
    {

        showAds = true;
        if (Suspects.Length > 0)
        {

            // The integer Random.Range excludes its maximum, so with 4 suspects the index is 0 to
            // 3, and only that one suspect gets its BoxCollider enabled.
            int Number = Random.Range(0, Suspects.Length);
            Suspects[Number].GetComponent<BoxCollider>().enabled = true;

        }

        if (ChemicalCount != null)
        {
            ChemicalCount.text = count.ToString();
        }


        Screen.SetResolution(1024, 576, true);

        // This replaces any value assigned in the inspector with the object named "UIController",
        // which LEVELDONE, GameOverWait and TimeZero then rely on.
        UI = GameObject.Find("UIController").GetComponent<UIController>();

        FirebaseAnalytics.LogEvent("LevelProgression", "Started",
    "Level " + SceneManager.GetActiveScene().buildIndex);
    }

    // Update is called once per frame
    void Update()
    {


    }

    public void EnemyIncrement()
    {
        EnemyDefeated = EnemyDefeated + 1;



        // The equality test fires Enemies_Trigger only once, but the >= test below can start
        // LEVELDONE again on any later call that still meets it.
        if (LevelEnemies == EnemyDefeated)
        {
            Enemies_Trigger.Invoke();
        }

        // Chemicals are not part of level completion; only enemies, missions and boxes are
        // checked.
        if (AllKilledComplete && EnemyDefeated >= LevelEnemies && MissionsCompleted >= MissionsTotal && BoxesDelivered >= TotalBoxes)
        {

            StartCoroutine(LEVELDONE());
        }
    }

    public void GameOverIncrement()
    {
        GameOverScore = GameOverScore + 1;



        if (AllKilledComplete && GameOverScore >= GameOverTotal)
        {
            StartCoroutine(GameOverWait());
        }
    }
    public void BoxesIncrement()
    {
        BoxesDelivered = BoxesDelivered + 1;

        // Box completion also needs no objects left inside the road's RoadObjectCount;
        // CheckBoxesComplete repeats this test so it can be run again once the road empties.
        if (BoxesDelivered == TotalBoxes && RoadCollider.GetComponent<RoadObjectCount>().TotalObjectsInside == 0)
        {
            Boxes_Trigger.Invoke();

        }

        if (AllKilledComplete && EnemyDefeated >= LevelEnemies && MissionsCompleted >= MissionsTotal && TotalBoxes == BoxesDelivered)
        {

            StartCoroutine(LEVELDONE());
        }

    }

    public void CheckBoxesComplete()
    {
        if (BoxesDelivered == TotalBoxes && RoadCollider.GetComponent<RoadObjectCount>().TotalObjectsInside == 0)
        {
            Boxes_Trigger.Invoke();

        }
    }
    public void ChemicalIncrement()
    {
        ChemicalsThrown = ChemicalsThrown + 1;

        if (ChemicalsThrown == TotalChemicals)
        {
            Chemicals_Trigger.Invoke();

        }

        if (AllKilledComplete && EnemyDefeated >= LevelEnemies && MissionsCompleted >= MissionsTotal && TotalBoxes == BoxesDelivered)
        {
            StartCoroutine(LEVELDONE());
        }
    }


    /// <summary>
    /// Counts first, so the trigger fires on the call that completes the last mission.
    /// </summary>
    public void MissionIncrement()
    {
        MissionsCompleted = MissionsCompleted + 1;
        if (MissionsCompleted == MissionsTotal)
        {
            Mission_Trigger.Invoke();
        }



        if (AllKilledComplete && EnemyDefeated >= LevelEnemies && MissionsCompleted >= MissionsTotal && BoxesDelivered >= TotalBoxes)
        {
            StartCoroutine(LEVELDONE());
        }
    }

    /// <summary>
    /// Nothing stops count from going below zero, and ChemicalCount must be assigned here, unlike
    /// in Start where a null label is skipped.
    /// </summary>
    public void ChemicalBottlesDecrement()
    {
        count--;
        ChemicalCount.text = count.ToString();

    }




    /// <summary>
    /// Waits 2 s, shows the win panel, locks every character's movement, unlocks the next level and
    /// possibly shows an ad, then freezes time 3 s later through TimeZero.
    /// </summary>
    IEnumerator LEVELDONE()
    {
        yield return new WaitForSeconds(2f);

        UI.Winner.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        UI.Level_Success.Invoke();

        foreach (var item in UI.Character)
        {
            item.GetComponent<vTopDownController>().LockMovement = true;
        }

        // Unlocks the next level only when the played level is the newest one; with Level 3 and
        // LevelsComplete 3 it becomes 4, and replaying older levels changes nothing.
        if (PlayerPrefs.GetInt("Level") == PlayerPrefs.GetInt("LevelsComplete", 1))
        {
            PlayerPrefs.SetInt("LevelsComplete", PlayerPrefs.GetInt("LevelsComplete", 1) + 1);
        }

        // showAds starts true in Start and is cleared after the first interstitial, so a level
        // shows at most one from LEVELDONE and GameOverWait together; a "ShowAds" pref other than
        // 0 turns them off.
        if (showAds && PlayerPrefs.GetInt("ShowAds", 0) == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(4);
            showAds = false;

        }

        StartCoroutine(TimeZero());

        FirebaseAnalytics.LogEvent("LevelProgression", "Completed",
"Level " + SceneManager.GetActiveScene().buildIndex);
    }

    public void PlayerDied()
    {
        StartCoroutine(GameOverWait());
    }

    IEnumerator GameOverWait()
    {


        yield return new WaitForSeconds(2f);

        UI.GameOverMenu.Invoke();

        if (showAds && PlayerPrefs.GetInt("ShowAds", 0) == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(4);
            showAds = false;
        }

        StartCoroutine(TimeZero());

        FirebaseAnalytics.LogEvent("LevelProgression", "Failed",
 "Level " + SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Sets Time.timeScale and every character controller's timeScale to 0, about 5 s after the win
    /// or loss is triggered.
    /// </summary>
    IEnumerator TimeZero()
    {
        yield return new WaitForSeconds(3f);
        Time.timeScale = 0f;

        foreach (var item in UI.Character)
        {
            item.GetComponent<vTopDownController>().timeScale = 0f;
        }
    }


    public void SlowMoActive() {

        MainCam.gameObject.GetComponentInChildren<Camera>().enabled = true;
        ThirdPersonCam.SetActive(false);
        PlayerUI.SetActive(false);
        // Halves the player's controller speed; this method never restores it, but BananaCameraOff
        // sets it back to 1.
        Character.GetComponent<vTopDownController>().timeScale = .5f;
        StartCoroutine("Slowmofalse");


    }
    IEnumerator Slowmofalse()
    {
        yield return new WaitForSeconds(2f);
        PlayerUI.SetActive(true);
    }
}
