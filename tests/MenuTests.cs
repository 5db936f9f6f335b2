/*
 * Exercises the menu and in-level UI flows by building only the UIController fields each flow
 * touches, then calling its public methods and advancing the simulated clock past the delays the
 * controller waits for. Menu() and Tutorial() assemble the two controller layouts, and Open reads
 * whether an EasyTween has been opened. Assertions check active flags, tween state, PlayerPrefs,
 * loaded build index or scene name, ad-stub requests and the analytics log. Build indexes refer to
 * World's list: 1 is "Menu" and 3 is "Level 2".
 */
using System.Collections.Generic;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : World
{
    /// <summary>
    /// Builds a menu controller where the level selection and rate popup start hidden and the main
    /// menu has one play button tween.
    /// </summary>
    static UIController Menu()
    {
        var ui = Add<UIController>("UIController");
        ui.LoadingImage = Add<EasyTween>("LoadingImage");
        ui.MainMenu = Make("MainMenu", typeof(MainMenuAnimate));
        ui.MainMenu.GetComponent<MainMenuAnimate>().MainMenuBtn = new[] { Make("PlayBtn", typeof(EasyTween)) };
        ui.LevelSelection = Make("LevelSelection", typeof(EasyTween));
        ui.LevelSelection.SetActive(false);
        ui.Loading = new GameObject("Loading");
        ui.LevelSelectionAnimate = Make("LevelSelectionAnimate", typeof(EasyTween));
        ui.RateUsPopUp = new GameObject("RateUs");
        ui.RateUsPopUp.SetActive(false);
        ui.Selection = Add<Button>("Select");
        return ui;
    }

    /// <summary>
    /// An object can be active while its tween is closed, so the tween's open flag is checked
    /// separately.
    /// </summary>
    static bool Open(GameObject g) => g.GetComponent<EasyTween>().open;

    [Fact]
    public void J1_SplashLogoFlipsThenLoadsMenu()
    {
        var material = new Material();
        Make("Logo3D").AddComponent<LogoAnimation>().MaterialUse = material;
        var seen = new HashSet<Color>();
        // 80 steps of 0.5 seconds cover 40 seconds, and the material's color is only ever pure
        // white or pure black.
        for (int i = 0; i < 80; i++) { Run(0.5f); seen.Add(material.GetColor("_Color")); }
        Assert.Equal(new HashSet<Color> { Color.white, Color.black }, seen);

        var splash = new GameObject("Splash");
        // OnAnimEnd hides the splash, and after one frame build index 1, "Menu", is loaded.
        Add<LogoAnim>("Logo", splash).SendMessage("OnAnimEnd");
        Engine.Frame();
        Assert.Equal((false, 1), (splash.activeSelf, Application.loadedLevel));
        // A second splash hides itself as soon as its LogoAnim is added, once a logo animation has
        // ended. World's constructor clears LogoAnim.OnAnimDone, so this carries over only within
        // a test.
        Add<LogoAnim>("Logo", splash = new GameObject("Splash"));
        Assert.False(splash.activeSelf);
    }

    [Fact]
    public void J2_MainMenuPlayBackAndLoadingAfterPlayPress()
    {
        var ui = Menu();
        var button = ui.MainMenu.GetComponent<MainMenuAnimate>().MainMenuBtn[0];
        ui.Loading.SetActive(false);
        var load = ui.Loading.AddComponent<Load>();
        load.PlayPress = true; load.LevelSelection = ui.LevelSelection; load.Loading = ui.Loading;
        // Load's fields are set while Loading is inactive, then the object is activated, so its
        // start-up sees PlayPress already true.
        ui.Loading.SetActive(true);
        ui.LevelSelectionAnimate.AddComponent<LevelSelectionAnimate>(); // indexes past its 0 buttons: logged
        Run(0.1f);
        Assert.True(Open(button));
        ui.PlayGame();
        // At 0.9 seconds after PlayGame the main menu is still up. By 1.1 seconds it has been
        // swapped for the level selection.
        Run(0.9f);
        Assert.True(ui.MainMenu.activeSelf);
        Run(0.2f);
        Assert.True(!ui.MainMenu.activeSelf && ui.LevelSelection.activeSelf);
        ui.Back();
        Assert.True(Open(ui.LevelSelection));
        // 2.05 seconds after Back, the main menu returns with Starter cleared and the play tween
        // closed.
        Run(2.05f);
        Assert.True(ui.MainMenu.activeSelf && !ui.MainMenu.GetComponent<MainMenuAnimate>().Starter && !Open(button));
        Run(7f);
        // A further 7 seconds brings the Load component's own flow: level selection shown but not
        // tweened open, and PlayPress cleared.
        Assert.True(ui.LevelSelection.activeSelf && !Open(ui.LevelSelection) && !load.PlayPress);
        Run(1.05f);
        // A non-null ui shows no scene load has replaced the menu.
        Assert.True(!ui.Loading.activeSelf && ui != null);
    }

    [Fact]
    public void J3_ChooseAndLoadLevel()
    {
        var ui = Menu();
        ui.LevelDescription = new[] { "one", "two" };
        ui.DescriptionText = Add<Text>("Description");
        ui.Loading.SetActive(false);
        ui.Loading.AddComponent<Load>();
        var bar = Add<Slider>("Bar");
        var percent = Add<LoadingTimer>("Percent");
        percent.Bar = bar; percent.Timer = Add<Text>("PercentText");
        var spinner = Add<RotateLoading>("Spinner");
        spinner.speed = 150;
        Run(0.1f);
        // The Select button stays disabled until a level is chosen.
        Assert.False(ui.Selection.interactable);
        ui.LevelSelected(2);
        // Level 2 shows LevelDescription[1], "two", so descriptions are indexed from level 1.
        Assert.Equal((2, "two", true), (PlayerPrefs.GetInt("Level"), ui.DescriptionText.text, ui.Selection.interactable));
        ui.PlayLevelSelected();
        Assert.True(ConsoliAds.Instance.bannerHidden && Open(ui.LevelSelectionAnimate));
        // Playing hides the banner and makes one interstitial request, with the argument 2.
        Assert.Equal(new[] { 2 }, ConsoliAds.Instance.interstitialsAsked);
        Run(2.05f);
        Assert.True(ui.Loading.activeSelf);
        bar.value = 0.42f;
        Engine.Frame();
        // A slider value of 0.42 is shown as the percentage "42".
        Assert.Equal("42", percent.Timer.text);
        // The spinner's z angle is compared to whole degrees.
        Assert.Equal(2f * (Time.time / 0.02f), spinner.transform.eulerAngles.z, 0);
        Run(10f);
        // Ten more seconds finishes loading the scene named after the chosen level, "Level 2".
        Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J4_LevelUnlocking()
    {
        var ui = Menu();
        var levels = ui.LevelSelectionAnimate.AddComponent<LevelSelectionAnimate>();
        levels.LevelCompletion = new[] { Add<Button>("L1").gameObject, Add<Button>("L2").gameObject, Add<Button>("L3").gameObject };
        foreach (var b in levels.LevelCompletion) b.GetComponent<Button>().interactable = false;
        levels.LevelSelectionBtn = new[] { levels.LevelCompletion[0] };
        levels.LevelCompletion[0].AddComponent<EasyTween>();
        PlayerPrefs.SetInt("LevelsComplete", 1);
        Run(0.1f);
        // LevelsComplete 1 unlocks only the first of the three buttons.
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(levels.LevelCompletion, b => b.GetComponent<Button>().interactable));
        levels.LevelSelectionAnimation();
        Assert.True(Open(levels.LevelCompletion[0]));
        ui.RewardedVideoWatch();
        // 1.05 seconds after a rewarded video is watched, LevelsComplete is raised to 2, the
        // second button unlocks and the reward event is logged.
        Run(1.05f);
        Assert.True(PlayerPrefs.GetInt("LevelsComplete") == 2 && levels.LevelCompletion[1].GetComponent<Button>().interactable);
        Assert.Contains("ShowReward|RewardGive|RewardComplete", Firebase.Analytics.FirebaseAnalytics.logged);
        levels.UnlockedAllLevels();
        // UnlockedAllLevels followed by RewardComplete brings LevelsComplete to 3 and unlocks the
        // last button.
        levels.RewardComplete();
        Assert.True(PlayerPrefs.GetInt("LevelsComplete") == 3 && levels.LevelCompletion[2].GetComponent<Button>().interactable);
        ui.WatchVideo = new GameObject("WatchVideo");
        ui.VideoUpdate();
        Run(2.05f);
        // 2.05 seconds after VideoUpdate, the watch-video panel and level selection are hidden and
        // loading is shown.
        Assert.True(!ui.WatchVideo.activeSelf && ui.Loading.activeSelf && !ui.LevelSelection.activeSelf);
    }

    [Theory]
    [InlineData(3, 0, true)]
    [InlineData(2, 0, false)]
    [InlineData(3, 1, false)]
    public void J5_RatePopupOnReturnFromOddLevelUnlessRatedAndRateUs(int level, int rated, bool offered)
    {
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("RateUs", rated);
        // Continue loads build index 1, "Menu", and sets the static BackFromGame flag for the next
        // menu.
        Make<UIController>("Level").Continue();
        Engine.Frame();
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(UIController.BackFromGame);
        var ui = Menu();
        Run(0.1f);
        // The new menu consumes BackFromGame at start-up and goes straight to an open level
        // selection, skipping the main menu and loading.
        Assert.False(UIController.BackFromGame);
        Assert.True(ui.LevelSelection.activeSelf && Open(ui.LevelSelection));
        Assert.False(ui.MainMenu.activeSelf || ui.Loading.activeSelf);
        Assert.Equal(offered, ui.RateUsPopUp.activeSelf);
        ui.MoreBtn();
        ui.RateUs();
        // MoreBtn and RateUs each open one URL, for two in all. RateUs also stores 1, hides the
        // popup and logs its event.
        Assert.Equal((2, 1, false), (Application.openedURLs.Count, PlayerPrefs.GetInt("RateUs"), ui.RateUsPopUp.activeSelf));
        Assert.Contains("MainMenuDesignEvents|Level 1|: RateUsClicked", Firebase.Analytics.FirebaseAnalytics.logged);
    }

    /// <summary>
    /// Builds an in-level controller with one character, a typewriter text with an OK button, one
    /// objective line, three player lines and three hidden gameplay buttons. Joy is the only panel
    /// left active.
    /// </summary>
    static UIController Tutorial()
    {
        var ui = Add<UIController>("UIController");
        ui.Character = new[] { Make("Player", typeof(vTopDownController)) };
        ui.Objective = Make("Objective", typeof(EasyTween));
        ui.Objective.SetActive(false);
        var writer = Make("Texting", typeof(Text), typeof(WriteMyText));
        writer.GetComponent<WriteMyText>().OkBtn = Make("Ok", typeof(Button));
        writer.GetComponent<WriteMyText>().OkBtn.SetActive(false);
        ui.Texting = ui.TextEditorPlayer = writer;
        ui.Conversation = new[] { "Go" };
        ui.ConversationPlayer = new[] { "a", "b", "c" };
        ui.GamePlayBtn = new[] { Make("B0", typeof(TweenScale)), Make("B1", typeof(TweenScale)), Make("B2", typeof(TweenScale)) };
        foreach (var b in ui.GamePlayBtn) b.SetActive(false);
        ui.PlayerUI = new GameObject("PlayerUI");
        ui.PlayerTutorial = new GameObject("PlayerTutorial");
        ui.SummaryPointsBar = new GameObject("Summary");
        ui.Timer = new GameObject("Timer");
        ui.Joy = new GameObject("Joy");
        foreach (var g in new[] { ui.PlayerUI, ui.PlayerTutorial, ui.SummaryPointsBar, ui.Timer }) g.SetActive(false);
        return ui;
    }

    [Fact]
    public void J6_LevelStartObjectiveTutorialNotNowAndSkip()
    {
        // Time scale starts at 0.5, so the first frame shows start-up resets it to 1.
        Time.timeScale = 0.5f;
        var ui = Tutorial();
        var text = ui.Texting.GetComponent<Text>();
        var ok = ui.Texting.GetComponent<WriteMyText>().OkBtn;
        int[] done = Count(ui.ObjectiveComplete_Trigger);
        Engine.Frame();
        Assert.True(Time.timeScale == 1 && ui.Objective.activeSelf && Open(ui.Objective));
        Run(1.05f);
        // At 1.05 seconds one letter of "Go" is shown and OK is still hidden. 0.1 seconds later
        // the whole line is shown together with OK.
        Assert.Equal(("G", false), (text.text, ok.activeSelf));
        Run(0.1f);
        Assert.Equal(("Go", true), (text.text, ok.activeSelf));

        ui.ObjectiveOkay();
        Assert.True(ui.PlayerUI.activeSelf && ui.PlayerTutorial.activeSelf && ui.GamePlayBtn[0].activeSelf && !ui.Objective.activeSelf);
        // Each PlayerOkay hides the current gameplay button and shows the next, while movement
        // stays locked. The text moves on to the next player line, "b".
        ui.PlayerOkay();
        Assert.True(!ui.GamePlayBtn[0].activeSelf && ui.GamePlayBtn[1].activeSelf && ui.Character[0].GetComponent<vTopDownController>().LockMovement);
        Run(0.1f);
        Assert.Equal("b", text.text);
        ui.PlayerOkay();
        Assert.Equal(0, done[0]);
        // The third PlayerOkay ends the tutorial: ObjectiveComplete fires once, every button and
        // the summary bar and timer show, and the tutorial and Joy panels hide.
        ui.PlayerOkay();
        Assert.Equal(1, done[0]);
        Assert.All(ui.GamePlayBtn, b => Assert.True(b.activeSelf));
        Assert.True(ui.SummaryPointsBar.activeSelf && ui.Timer.activeSelf && !ui.PlayerTutorial.activeSelf && !ui.Joy.activeSelf);
        ui.Texts = new[] { new GameObject("T1") };
        int[] notNow = Count(ui.NotNow_Trigger);
        ui.NotNow();
        Assert.True(!ui.Texts[0].activeSelf && notNow[0] == 1);
        var writer = ui.Texting.GetComponent<WriteMyText>();
        writer.Skip = Add<Button>("Skip");
        writer.StartCoroutine(writer.writetheText(text, "abcdef", 1f));
        // ChangeValue disables Skip, and the full text "abcdef" is expected within 1.1 seconds.
        writer.ChangeValue();
        Assert.False(writer.Skip.interactable);
        Run(1.1f);
        Assert.Equal("abcdef", text.text);
    }

    [Fact]
    public void J6_WithoutTutorialAllButtonsShowAndMissionStarts()
    {
        var ui = Tutorial();
        ui.GetPlayerTutorial = false;
        int[] started = Count(ui.Start_mission);
        ui.ObjectiveOkay();
        // Without the tutorial, ObjectiveOkay shows every button with its TweenScale disabled and
        // fires Start_mission once.
        Assert.All(ui.GamePlayBtn, b => Assert.True(b.activeSelf && !b.GetComponent<TweenScale>().enabled && started[0] == 1));
    }

    [Fact]
    public void J7_PauseResumeRetryMenuAndGameOver()
    {
        // Loading "Level 2" first gives Retry a scene to reload.
        SceneManager.LoadScene("Level 2");
        Engine.Frame();
        var ui = Tutorial();
        ui.PauseMenu = new[] { new GameObject("PauseMenu") };
        var player = ui.Character[0].GetComponent<vTopDownController>();
        int[] paused = Count(ui.PausePlayer_Events), resumed = Count(ui.ResumePlayer_Events), over = Count(ui.GameOverMenu);
        Engine.Frame();
        ui.PausePlayer();
        Assert.Equal((0f, 0f, 1), (Time.timeScale, player.timeScale, paused[0]));
        // Pausing freezes both time scales and makes one interstitial request, with the argument
        // 3.
        Assert.Equal(new[] { 3 }, ConsoliAds.Instance.interstitialsAsked);
        ui.ResumingPlayer();
        Assert.Equal((1f, 1f, 1), (Time.timeScale, player.timeScale, resumed[0]));
        ui.GameOverScreen();
        Assert.Equal((0f, 0f, 1), (Time.timeScale, player.timeScale, over[0]));
        ui.Retry();
        Assert.Equal((1f, 1f, false), (Time.timeScale, player.timeScale, ui.PauseMenu[0].activeSelf));
        Run(1.05f);
        // 1.05 seconds after Retry, "Level 2" has been reloaded, which destroys the old
        // controller.
        Assert.True(SceneManager.GetActiveScene().name == "Level 2" && ui == null);

        ui = Add<UIController>("UIController");
        ui.MainMenuScene();
        Run(1.9f);
        // 1.9 seconds after MainMenuScene, index 3, "Level 2", is still loaded. By 2.1 seconds it
        // is index 1, "Menu", with BackFromGame left false.
        Assert.Equal(3, Application.loadedLevel);
        Run(0.2f);
        Assert.True(Application.loadedLevel == 1 && !UIController.BackFromGame);
    }

    [Fact]
    public void J8_SwitchPlayerAndDogThenChangePlayer()
    {
        var ui = Add<UIController>("UIController");
        ui.LoadingImage = Add<EasyTween>("LoadingImage");
        ui.SwitchBtn = Add<Button>("Switch");
        int[] toDog = Count(ui.PlayerToDog), toPlayer = Count(ui.DogToPlayer);
        ui.SwitchPlayers();
        Assert.True(ui.LoadingImage.open);
        Run(2.05f);
        // After 2.05 seconds the first switch has fired PlayerToDog only, closed the loading image
        // and re-enabled the switch button. The second switch fires DogToPlayer.
        Assert.Equal((1, 0, false, true), (toDog[0], toPlayer[0], ui.LoadingImage.open, ui.SwitchBtn.interactable));
        ui.SwitchPlayers();
        Run(2.05f);
        Assert.Equal((1, 1), (toDog[0], toPlayer[0]));

        var gm = Add<GameManager>("GameManager");
        var change = Add<ChangePlayer>("ChangePlayer");
        change.Hero = new GameObject("Hero");
        change.Hero.SetActive(false);
        change.Beast = new GameObject("Beast");
        Run(3.05f);
        // By 3.05 seconds ChangePlayer has swapped Hero in and Beast out without counting a
        // mission. The mission is counted 2 seconds later.
        Assert.True(change.Hero.activeSelf && !change.Beast.activeSelf && gm.MissionsCompleted == 0);
        Run(2f);
        Assert.Equal(1, gm.MissionsCompleted);
    }

    [Fact]
    public void J9_ConversationRunsToItsEnd()
    {
        var convo = Add<AllConversations>("Conversation");
        convo.Conversation = new[] { "Hi", "Help me" };
        convo.Convo = Add<Text>("Line");
        convo.Character = Make("Beggar", typeof(Animator));
        int[] finished = Count(convo.Finish_Convo);
        Engine.Frame();
        // The first line is shown after one frame. Each next() advances one line.
        Assert.Equal("Hi", convo.Convo.text);
        convo.next();
        Assert.Equal(("Help me", 0), (convo.Convo.text, finished[0]));
        convo.next();
        // Calling next() past the last line fires Finish_Convo once and sets the character's
        // Begging animation flag.
        Assert.True(finished[0] == 1 && Anim(convo.Character).GetBool("Begging"));
    }
}
