/*
 * Drives the menu and in-level UI. Continue sets the static BackFromGame flag and reloads scene 1;
 * the menu's FixedUpdate then shows level selection and may queue the rate popup. In a level,
 * Start shows the objective and its typed text, ObjectiveOkay starts a tutorial, and PlayerOkay
 * steps through it one gameplay button at a time. Pause, resume, game over and retry set both
 * Time.timeScale and each character controller's own timeScale. Coroutine waits let tween
 * animations play before panels switch or scenes load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
public class UIController : MonoBehaviour
{
    [Header("UI Components")]
    public GameObject MainMenu;
    public GameObject Loading;
    public GameObject LevelSelection;
    public GameObject Winner;
    public GameObject Objective;
    public GameObject GameOver;
    public GameObject LevelSelectionAnimate;
    [Space(10)]
    public static bool BackFromGame;
    [Header("Trigger Events")]
    [System.Serializable] public class TriggerEvents : UnityEvent { }
    public TriggerEvents Next_Mission;
    public TriggerEvents ObjectiveComplete_Trigger;

    public TriggerEvents NotNow_Trigger;
    public TriggerEvents Start_mission;
    public TriggerEvents GameOverMenu;
    public TriggerEvents PausePlayer_Events;
    public TriggerEvents ResumePlayer_Events ;
    public TriggerEvents Level_Success;
    public TriggerEvents PlayerToDog;
    public TriggerEvents DogToPlayer;
    [Space(10)]
    public GameObject Timer;
    public GameObject PlayerUI;
    public GameObject JoyStick;
    public GameObject PlayerTutorial;
    public GameObject TextEditorPlayer;
    public bool UIOption = true;
    public string[] ConversationPlayer;
    public Text DescriptionText;
    public string[] LevelDescription;
    public Button Selection;
    public GameObject[] GamePlayBtn;
    public GameObject[] PauseMenu;
    public EasyTween LoadingImage;
    public bool GetPlayerTutorial = true;
    bool ActivePlayer = true;
    public GameObject SummaryPointsBar;
    /// <summary>
    /// Static index of the current tutorial step in GamePlayBtn and ConversationPlayer; Start and
    /// the tutorial's start reset it to zero.
    /// </summary>
    static int count;
    public GameObject Pause;
    public GameObject MiniMap;
    public Button SwitchBtn;
    /// <summary>
    /// Set when returning to the menu with an odd stored level, and used up on a later FixedUpdate
    /// to show the rate popup.
    /// </summary>
    bool RateOption;
    public GameObject RateUsPopUp;
    public GameObject WatchVideo;
    public GameObject[] Character;
    public GameObject[] Texts;
    public GameObject Texting;
    public string[] Conversation;
    public GameObject Joy;
    

    void FixedUpdate()
    {
        if(BackFromGame)
        {
            
            MainMenu.SetActive(false);
            Loading.SetActive(false);
            LevelSelection.SetActive(true);
            LevelSelection.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            BackFromGame = false;
            
            MainMenu.GetComponent<MainMenuAnimate>().MainMenuAnimation();
            // Only odd saved levels such as 1 or 3 queue the rate popup; a missing Level key reads
            // as 0 and queues nothing.
            if (PlayerPrefs.GetInt("Level") % 2 == 1)
                RateOption = true;
        }
        // The popup appears only while RateUs is still 0; RateUs() stores 1 once the store page is
        // opened.
        if(RateOption && PlayerPrefs.GetInt("RateUs") == 0)
        { 
            RateOption = false;
            RateUsPopUp.SetActive(true);
        }
        
    }
    /// <summary>
    /// Freezes play by zeroing both the global time scale and each character controller's own
    /// timeScale, then lets GameOverMenu listeners show the screen.
    /// </summary>
    public void GameOverScreen()
    {
        foreach (GameObject item in Character)
        {
            item.GetComponent<Invector.CharacterController.vTopDownController>().timeScale = 0;
        }
        Time.timeScale = 0;
        GameOverMenu.Invoke();
    }
    public void NotNow()
    {
        foreach (GameObject txt in Texts)
        {
            txt.SetActive(false);
        }
        NotNow_Trigger.Invoke();

    }
    public void PlayGame()
    {
       
        StartCoroutine(PlayGameWaiting());
       

        
        
    }
    IEnumerator PlayGameWaiting()
    {
        // WaitForSeconds runs on scaled time, so this and the other waits in this class finish
        // only while Time.timeScale is above zero.
        yield return new WaitForSeconds(1f);
        MainMenu.SetActive(false);
        LevelSelection.SetActive(true);
    }
    public void Continue()
    {
        foreach (GameObject item in Character)
        {
            item.GetComponent<Invector.CharacterController.vTopDownController>().timeScale = 1;
        }

        Time.timeScale = 1;
        // BackFromGame is static, so setting it right after the load call still reaches the menu
        // scene's UIController.
        Application.LoadLevel(1);
        BackFromGame = true;

        // The parameter name carries the build index, for example "Level 3" in scene 3, and the
        // value names the click.
        Firebase.Analytics.FirebaseAnalytics.LogEvent("LevelDesignEvents", "Level " + SceneManager.GetActiveScene().buildIndex, " : NextClicked");
    }
    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.offroadtruck");
        // Storing 1 stops FixedUpdate from showing the rate popup again.
        PlayerPrefs.SetInt("RateUs", 1);
        RateUsPopUp.SetActive(false);

        Firebase.Analytics.FirebaseAnalytics.LogEvent("MainMenuDesignEvents", "Level " + SceneManager.GetActiveScene().buildIndex, ": RateUsClicked");

    }
    public void MoreBtn()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
        Firebase.Analytics.FirebaseAnalytics.LogEvent("MainMenuDesignEvents", "Level " + SceneManager.GetActiveScene().buildIndex, ": MoreAppsClicked");

    }
    public void MainMenuScene()
    {
        foreach (GameObject item in PauseMenu)
        {
            item.SetActive(false);
        }
        foreach (GameObject item in Character)
        {
            item.GetComponent<Invector.CharacterController.vTopDownController>().timeScale = 1;
        }
        // The time scale is restored before MainMenuWait starts, because its scaled wait would
        // never finish while paused.
        Time.timeScale = 1;
        StartCoroutine(MainMenuWait());
    }
    IEnumerator MainMenuWait()
    {
        yield return new WaitForSeconds(2f);
        Application.LoadLevel(1);
    }

    public void Back()
    {
        MainMenu.SetActive(false);
        LevelSelection.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        StartCoroutine(BackWait());
    }
    /// <summary>
    /// Waits two seconds for the level selection tween, then brings the main menu back with Starter
    /// cleared before replaying its animation.
    /// </summary>
    IEnumerator BackWait()
    {
        yield return new WaitForSeconds(2f);
        MainMenu.SetActive(true);
        MainMenu.GetComponent<MainMenuAnimate>().Starter = false;
        MainMenu.GetComponent<MainMenuAnimate>().MainMenuAnimation();
        
    }
    public void PausePlayer()
    {
        foreach (GameObject item in Character)
        {
            item.GetComponent<Invector.CharacterController.vTopDownController>().timeScale = 0;
        }
        Time.timeScale = 0;
        PausePlayer_Events.Invoke();
        // Interstitials show only while the ShowAds preference is missing or 0.
        if (PlayerPrefs.GetInt("ShowAds", 0) == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(3);
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent("LevelDesignEvents", "Level " + SceneManager.GetActiveScene().buildIndex, ": PauseClicked");
    }
    public void SwitchPlayers()
    {
        LoadingImage.OpenCloseObjectAnimation();
        StartCoroutine(SwitchBtnWait());
    }
    /// <summary>
    /// Disables the switch button during the two-second wait so a second tap cannot start an
    /// overlapping switch. ActivePlayer then alternates between firing PlayerToDog and DogToPlayer.
    /// </summary>
    IEnumerator SwitchBtnWait()
    {
        SwitchBtn.interactable = false;
        yield return new WaitForSeconds(2f);
        if (ActivePlayer)
        {
            ActivePlayer = false;
            PlayerToDog.Invoke();
        }
        else
        {
            ActivePlayer = true;
            DogToPlayer.Invoke();
        }
        LoadingImage.OpenCloseObjectAnimation();
        SwitchBtn.interactable = true;
    }
    public void ResumingPlayer()
    {
        foreach (GameObject item in Character)
        {
            item.GetComponent<Invector.CharacterController.vTopDownController>().timeScale = 1;
        }
        Time.timeScale = 1;
        ResumePlayer_Events.Invoke();
    }
    public void Retry()
    {
        foreach (GameObject item in Character)
        {
            item.GetComponent<Invector.CharacterController.vTopDownController>().timeScale = 1;
        }
        // As in MainMenuScene, time must run again before RetryWait, or its scaled one-second wait
        // would never end.
        Time.timeScale = 1;
        foreach (GameObject item in PauseMenu)
        {
            item.SetActive(false);
        }
        StartCoroutine(RetryWait());

       

    }
    IEnumerator RetryWait()
    {
        yield return new WaitForSeconds(1f);
        // Reloads the currently loaded scene index, which restarts the level.
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// item is 1-based: choosing level 1 stores Level = 1 and shows LevelDescription[0]. It also
    /// enables the play button that Start disabled.
    /// </summary>
    public void LevelSelected(int item)
    {

        PlayerPrefs.SetInt("Level", item);
        DescriptionText.text = LevelDescription[item - 1];
        Selection.interactable = true;
    }
    public void PlayLevelSelected()
    {
        if (PlayerPrefs.GetInt("ShowAds", 0) == 0)
        {
            ConsoliAds.Instance.HideBanner();
        }
        // Reads the stored level index before showing an interstitial, playing the level selection
        // tween and swapping to the loading panel after two seconds.
        int Index = PlayerPrefs.GetInt("Level");
        {
                if (PlayerPrefs.GetInt("ShowAds", 0) == 0)
                {
                    ConsoliAds.Instance.ShowInterstitial(2);
                }
                this.LevelSelectionAnimate.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                StartCoroutine(Loader());

            }
    



    }
    public void RewardedVideoWatch()
    {
        StartCoroutine(UnlockE());
    }
    IEnumerator UnlockE()
    {
        yield return new WaitForSeconds(1f);
        this.LevelSelectionAnimate.GetComponent<LevelSelectionAnimate>().RewardComplete();
    }
    public void VideoUpdate()
    {
        
        WatchVideo.SetActive(false);
        
        this.LevelSelectionAnimate.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        StartCoroutine(Loader());
    }
    public void Reset()
    {
    }
    /// <summary>
    /// Shared end step of PlayLevelSelected and VideoUpdate: after the two-second tween it swaps
    /// the level selection panel for the loading panel.
    /// </summary>
    IEnumerator Loader()
    {
        yield return new WaitForSeconds(2f);
        LevelSelection.SetActive(false);
        Loading.SetActive(true);
       
    }
    /// <summary>
    /// Forces 1024x576 fullscreen. A scene with LoadingImage runs the same setup as the else branch
    /// after a three-second wait: reset the tutorial step, unfreeze characters and time, and show
    /// the objective.
    /// </summary>
    void Start()
    {
        Screen.SetResolution(1024, 576, true);
        if (Selection != null)
        Selection.interactable = false;

        int Rate = PlayerPrefs.GetInt("RateUs",0);
        if (LoadingImage != null)
        {
            StartCoroutine(LoadingWaitImage());
        }
        else
        {
            count = 0;
            // Menu scenes can leave Character empty; the check skips the controller loop there.
            if (Character.Length != 0)
            {
                foreach (GameObject item in Character)
                {
                    item.GetComponent<Invector.CharacterController.vTopDownController>().timeScale = 1;
                }
            }
            Time.timeScale = 1;
            
            if (Objective != null)
            {
                Objective.SetActive(true);
                Objective.GetComponent<EasyTween>().OpenCloseObjectAnimation();
                StartCoroutine(ObjectiveWait());
            }
        }
    }
    IEnumerator LoadingWaitImage()
    {
        yield return new WaitForSeconds(3f);
        LoadingImage.OpenCloseObjectAnimation();
        count = 0;
       
        foreach (GameObject item in Character)
        {
            item.GetComponent<Invector.CharacterController.vTopDownController>().timeScale = 1;
        }
        Time.timeScale = 1;
        if (Objective != null)
        {
            Objective.SetActive(true);
            Objective.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            StartCoroutine(ObjectiveWait());
        }
    }
    IEnumerator ObjectiveWait()
    {
        yield return new WaitForSeconds(1f);
        // Types the first Conversation line into Texting at 0.05 seconds per character, using
        // WriteMyText.
        StartCoroutine(Texting.GetComponent<WriteMyText>().writetheText(Texting.GetComponent<Text>(), Conversation[0], 0.05f));
    }
    /// <summary>
    /// With UIOption on, either starts the tutorial at step 0 or shows every gameplay button with
    /// its scale tween off and fires Start_mission. The tutorial shows only the first gameplay
    /// button and its ConversationPlayer line.
    /// </summary>
    public void ObjectiveOkay()
    {
        if (UIOption)
        {
            //Use Tutorial UI or Not
            if (GetPlayerTutorial)
            {
                count = 0;

                PlayerUI.SetActive(true);
                GamePlayBtn[count].SetActive(true);
                PlayerTutorial.SetActive(true);
                Objective.SetActive(false);
                StartCoroutine(TextEditorPlayer.GetComponent<WriteMyText>().writetheText(TextEditorPlayer.GetComponent<Text>(), ConversationPlayer[0], 0.05f));

            }
            else
            {
                foreach (GameObject item in GamePlayBtn)
                {
                    item.GetComponent<TweenScale>().enabled = false;
                    item.SetActive(true);
                }
                Start_mission.Invoke();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Advances the tutorial by one step per call. With three buttons, the first call hides button
    /// 0 and shows button 1 with ConversationPlayer[1], and the second does the same for button 2.
    /// The third call hides button 2 and sets count to 3, which shows the summary bar, all buttons
    /// and the timer and fires ObjectiveComplete_Trigger. ConversationPlayer needs at least as many
    /// lines as GamePlayBtn has buttons.
    /// </summary>
    public void PlayerOkay()
    {
        if (Character.Length!=0)
        {
            foreach (GameObject item in Character)
            {
                // Movement is locked on every step, including the final one.
                item.GetComponent<Invector.CharacterController.vTopDownController>().LockMovement = true;
            }
        }
        
        if (count != GamePlayBtn.Length)
        {
           // Setting the style to Once lets the current button's pulsing tween end before it is
           // hidden.
           GamePlayBtn[count].GetComponent<TweenScale>().style = UITweener.Style.Once;
           GamePlayBtn[count].SetActive(false);
        }
        count += 1;
       

        if (count != GamePlayBtn.Length)
        {
            GamePlayBtn[count].SetActive(true);
            GamePlayBtn[count].GetComponent<TweenScale>().enabled = true;
            StartCoroutine(TextEditorPlayer.GetComponent<WriteMyText>().writetheText(TextEditorPlayer.GetComponent<Text>(), ConversationPlayer[count], 0.05f));
        }
        // Reached only on the step that makes count equal the button count, so the closing actions
        // fire once.
        if (count == GamePlayBtn.Length)
        {
            SummaryPointsBar.SetActive(true);
            foreach (GameObject item in GamePlayBtn)
            {
                item.SetActive(true);
            }
            PlayerTutorial.SetActive(false);
            if (this.Timer != null)
            {
                this.Timer.SetActive(true);
            }
            if(Joy!=null)
            Joy.SetActive(false);

            ObjectiveComplete_Trigger.Invoke();
        }
    }


}
