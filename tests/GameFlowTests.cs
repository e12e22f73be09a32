using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameFlowTests : GameTest
{
    public GameFlowTests()
    {
        // Levels maps a level name to the factory that builds it when that level loads.
        Levels["Menu_Start"] = () => MakeScript<StartScreenManager>("Menu_Start");
        Levels["Popup_Difficulty"] = () => MakeDifficultyPopup();
        // English is added first and German second, matching languages[0] and languages[1] below.
        Levels["Popup_Options"] = () => MakeScript<OptionPopupManager>("Popup_Options", null, popup =>
            ((List<UIToggle>)Get(popup, "m_languageToggleGroup")).AddRange(new[] { Make("English", popup.gameObject).AddComponent<UIToggle>(), Make("German", popup.gameObject).AddComponent<UIToggle>() }));
        Levels["Menu_Game"] = () => MakeMenuGame();
        Levels["DialogSystem"] = () => MakeScript<DialogPlayer>("DialogSystem");
        Levels["Credits"] = () => MakeScript<CreditsController>("Credits");
        foreach (Location location in System.Enum.GetValues(typeof(Location)))
        {
            string name = location.ToString();
            // name is declared inside the loop, so each factory captures its own location name.
            Levels[name] = () => MakeScript<LocationRoot>(name);
        }
    }

    [Fact]
    public void ANewGameAsksForTheDifficultyThenStartsAtTheFirstLocation()
    {
        MONController controller = Boot();
        GameObject.Find("Menu_Start").GetComponent<StartScreenManager>().NewGame();
        Engine.Tick(0.05f);
        // NewGame only opens the difficulty popup and sets this flag; Accept starts the game.
        Assert.True(controller.StartOnDifficultyAccept);

        GameObject.Find("Popup_Difficulty").GetComponent<DifficultyPopupManager>().Accept();
        Run(2.5f);

        Assert.Equal(new[] { "Menu_Start", "Popup_Difficulty", "C1a_L1a_Outside_Night", "Menu_Game" }, Engine.LoadedLevels);
        Assert.Null(GameObject.Find("Menu_Start"));
        Assert.Null(GameObject.Find("Popup_Difficulty"));
        Assert.NotNull(controller.GameMenuScript);
        Assert.False(DIContainer.TransitionManager.IsFading() || DIContainer.TransitionManager.IsBlackScreen);

        controller.GoBackToMainMenu();
        Engine.Tick(0.05f);
        Assert.Null(GameObject.Find("C1a_L1a_Outside_Night"));
        GameObject.Find("Menu_Start").GetComponent<StartScreenManager>().ContinueGame();
        Run(2.5f);
        // Menu_Game loads after the location, so the location is second to last.
        Assert.Equal("C1a_L1a_Outside_Night", Engine.LoadedLevels[Engine.LoadedLevels.Count - 2]);

        // A state set under one controller is active again after a fresh Boot and Continue.
        controller.Model.SetStateActive(1001);
        Object.Destroy(controller.gameObject);
        Engine.Tick(0.05f);
        MONController second = Boot();
        GameObject.Find("Menu_Start").GetComponent<StartScreenManager>().ContinueGame();
        Assert.True(second.Model.StateActive(1001));
    }

    [Fact]
    public void ALocationChangerLeavesTheOldLocationForItsMinigameWithItsQuest()
    {
        MONController controller = Boot();
        controller.InitializeGame();
        Run(2.5f);
        LocationChanger toLock = MakeScript<LocationChanger>("ToLock", GameObject.Find("C1a_L1a_Outside_Night"), changer =>
        {
            Set(changer, "m_targetRoom", Location.M4a_C2i_L3b_CombinationLock);
            Set(changer, "m_TargetCursor", Cursors.Direction_Right);
            Set(changer, "m_autoTriggerOnState", State(1001));
        });
        Run(0.5f);
        Assert.Equal(Location.C1a_L1a_Outside_Night, controller.Model.CurrentLocation);
        // Direction_Right turns the arrows 180 degrees about z, which is a quaternion z of 1.
        Assert.Equal(1f, ((Transform)Get(toLock, "m_arrows")).localRotation.z);

        controller.Model.SetStateActive(1001);
        Run(2.5f);

        Assert.Null(GameObject.Find("C1a_L1a_Outside_Night"));
        Assert.NotNull(GameObject.Find("M4a_C2i_L3b_CombinationLock"));
        Assert.Equal(Location.M4a_C2i_L3b_CombinationLock, controller.Model.CurrentLocation);
        Assert.Equal("Open combination lock with the correct sequence of numbers.", ((UILabel)Get(controller.GameMenuScript, "m_minigameQuestLabel")).text);
        Assert.Contains(Log, line => line.Contains("Theme started 'Music_MinigameTheme"));

        // A location change is refused while the screen is black. While an item is dragged it is
        // refused unless the second argument is true.
        DIContainer.TransitionManager.FadeToBlack(true, 0f);
        Assert.False(controller.ChangeLocation(Location.C2a_L1c_Outside_Day, false));
        DIContainer.TransitionManager.FadeToBlack(false, 0f);
        controller.InventoryDragObject = Make("Item_4");
        Assert.False(controller.ChangeLocation(Location.C2a_L1c_Outside_Day, false));
        Assert.True(controller.ChangeLocation(Location.C2a_L1c_Outside_Day, true));
        // Cleared so no dragged item remains.
        controller.InventoryDragObject = null;
    }

    [Fact]
    public void AChapterMessageShowsItsTextThenChangesLocationWithoutFadingOut()
    {
        MONController controller = Boot();
        BlackscreenMessage message = MakeScript<BlackscreenMessage>("Chapter2", null, script =>
        {
            Set(script, "m_locaIdent", "Menu_Off");
            Set(script, "m_targetLocation", Location.C2a_L1c_Outside_Day);
            Set(script, "m_setStateOnFinish", State(20000));
            script.gameObject.AddComponent<BoxCollider>();
        });
        UILabel label = (UILabel)Get(message, "m_messageLabel");
        // Menu_Off reads "Off" in English.
        Assert.Equal("Off", label.text);

        // After 3 s the screen is black with the message fully shown. After 7 s the location has
        // changed, the finish state is set and the screen is no longer black.
        Run(3f);
        Assert.True(DIContainer.TransitionManager.IsBlackScreen);
        Assert.True(label.alpha > 0.9f);
        Run(4f);

        Assert.Equal(Location.C2a_L1c_Outside_Day, controller.Model.CurrentLocation);
        Assert.True(controller.Model.StateActive(20000));
        Assert.False(DIContainer.TransitionManager.IsBlackScreen);
    }

    [Fact]
    public void ADialogPlaysLineByLineAndSetsItsTriggersFirstHideState()
    {
        MONController controller = Boot();
        controller.InitializeGame();
        Run(2.5f);
        // An unset dialog only logs; DialogSystem is never loaded.
        controller.StartDialog(DialogID.None);
        Assert.Contains(Log, line => line.Contains("Dialog 'None' not set up"));
        Assert.DoesNotContain("DialogSystem", Engine.LoadedLevels);

        MakeScript<DialogTrigger>("Thermoskanne", GameObject.Find("C1a_L1a_Outside_Night"), trigger =>
        {
            Set(trigger, "m_dialog", DialogID.C3a_L1f_Thermoskanne);
            Set(trigger, "m_showStates", new List<GameState> { State(30001) });
            Set(trigger, "m_hideStates", new List<GameState> { State(30002) });
        });
        controller.Model.SetStateActive(30001);
        // The show state starts the dialog within one short run.
        Run(0.1f);
        UILabel text = GameObject.Find("DialogSystem").GetComponent<DialogPlayer>().GetComponentInChildren<UILabel>();
        Assert.Equal("Why the rush?", text.text);
        Assert.NotNull(SoundTests.SourceOf("D_C3a_L1f_Thermoskanne_0_EN"));
        Assert.True(controller.DialogActive);
        // Location changes are refused while a dialog runs.
        Assert.False(controller.ChangeLocation(Location.C2a_L1c_Outside_Day, false));

        // Press and release land in separate frames. Three clicks step through the lines and end
        // the dialog.
        for (int click = 0; click < 3; click++)
        {
            Engine.PressMouseButton(0);
            Engine.Tick(0.05f);
            Engine.ReleaseMouseButton(0);
            Engine.Tick(0.05f);
        }

        Assert.False(controller.DialogActive);
        Assert.True(controller.Model.StateActive(30002));
        Assert.Null(GameObject.Find("DialogSystem"));
        // DialogSystem was loaded exactly once for the whole dialog.
        Assert.Single(Engine.LoadedLevels.FindAll(level => level == "DialogSystem"));
    }

    [Fact]
    public void TheOptionsCloseOnEscapeAndLeadBackToTheMainMenu()
    {
        MONController controller = Boot();
        controller.InitializeGame();
        Run(2.5f);
        MenuGame menu = controller.GameMenuScript;

        menu.OpenMenu();
        Assert.True(menu.MenuOpened);
        // Escape is pressed and released in separate frames.
        Engine.PressKey(KeyCode.Escape);
        Engine.Tick(0.05f);
        Engine.ReleaseKey(KeyCode.Escape);
        Run(0.6f);
        Assert.False(menu.MenuOpened);
        Assert.Null(GameObject.Find("Popup_Options"));
        Assert.NotNull(GameObject.Find("C1a_L1a_Outside_Night"));

        menu.OpenMenu();
        Engine.Tick(0.05f);
        GameObject.Find("Popup_Options").GetComponent<OptionPopupManager>().GoToMainMenu();
        Engine.Tick(0.05f);
        Assert.Null(GameObject.Find("Popup_Options"));
        Assert.Null(GameObject.Find("C1a_L1a_Outside_Night"));
        Assert.Null(GameObject.Find("Menu_Game"));
        Assert.Equal("Menu_Start", Engine.LoadedLevels[Engine.LoadedLevels.Count - 1]);
    }

    [Fact]
    public void TheOptionsSetTheVolumesSoundLanguageAndDifficultyThatTheGameFollows()
    {
        MONController controller = Boot();
        // The second argument lets this location change go through straight after Boot.
        controller.ChangeLocation(Location.W1_C1b_L2a_Drawer, true);
        Run(2.5f);
        MenuGame menu = controller.GameMenuScript;
        UILabel shown = (UILabel)Get(MakeScript<TabletQuestEntry>("Quest", (GameObject)Get(menu, "m_tablet"), entry => entry.Initialize("Menu_Off")), "m_questTextLabel");
        menu.OpenMenu();
        Engine.Tick(0.05f);
        OptionPopupManager options = GameObject.Find("Popup_Options").GetComponent<OptionPopupManager>();
        UISlider music = (UISlider)Get(options, "m_musicVolumeSlider");
        List<UIToggle> languages = (List<UIToggle>)Get(options, "m_languageToggleGroup");
        // The defaults are music at 0.5 and English.
        Assert.Equal(0.5f, music.value);
        Assert.True(languages[0].value && !languages[1].value);

        music.value = 0.2f;
        options.OnChangeMusicVolume();
        // The new music volume reaches the theme that is already playing.
        Assert.Equal(0.2f, SoundTests.SourceOf("Music_MinigameTheme").volume);
        ((UIToggle)Get(options, "m_soundToggle")).value = false;
        options.OnChangeSound();
        Log.Clear();
        menu.OpenInventory();
        // With sound off, opening the inventory logs nothing.
        Assert.Empty(Log);

        languages[0].value = false;
        languages[1].value = true;
        options.OnChangeLanguage();
        // Switching language updates quest text that is already shown.
        Assert.Equal("Aus", shown.text);
        // English is restored.
        languages[0].value = true;
        languages[1].value = false;
        options.OnChangeLanguage();

        options.OpenDifficulty();
        Engine.Tick(0.05f);
        DifficultyPopupManager difficulty = GameObject.Find("Popup_Difficulty").GetComponent<DifficultyPopupManager>();
        ((List<UIToggle>)Get(difficulty, "m_difficultyToggleGroup"))[2].value = true;
        // Index 2 of the difficulty toggles selects Hard.
        difficulty.OnChangeDifficultyLevel();
        difficulty.Accept();
        Run(1f);
        Assert.Null(GameObject.Find("Popup_Difficulty"));
        Assert.NotNull(GameObject.Find("Popup_Options"));
        Assert.Equal(Difficulty.Hard, DIContainer.PlayerPrefs.Difficulty);
        // On Hard the hint root is hidden.
        Assert.False(((GameObject)Get(menu, "m_hintRootElement")).activeSelf);
    }

    [Fact]
    public void TheEndingShowsTheNewspaperOnTheBridgeAndTheCreditsElsewhere()
    {
        MONController controller = Boot();
        controller.ChangeLocation(Location.C5k_L10d_MarienBridge, true);
        Run(2.5f);
        MakeScript<EndGameTrigger>("End", GameObject.Find("C5k_L10d_MarienBridge"), trigger => Set(trigger, "m_requiredState", State(50900)));
        controller.Model.SetStateActive(50900);
        Engine.Tick(0.05f);
        Assert.True(DIContainer.TransitionManager.IsFading());
        Run(5f);
        Assert.Equal("C5k_L10f_Newspaper", Engine.LoadedLevels[Engine.LoadedLevels.Count - 1]);

        // The Language pref decides which newspaper is shown.
        PlayerPrefs.SetString("Language", "German");
        Newspaper newspaper = MakeScript<Newspaper>("Newspaper");
        Assert.True(((GameObject)Get(newspaper, "m_NewspaperGerman")).activeSelf);
        Assert.False(((GameObject)Get(newspaper, "m_NewspaperEnglish")).activeSelf);
        newspaper.StartBonusContent();
        Run(2.5f);
        Assert.Equal(Location.C6a_L10e_MarienBridge, controller.Model.CurrentLocation);

        // State 50900 is still active, so this trigger fires without setting it again. From C6a it
        // leads to the credits.
        MakeScript<EndGameTrigger>("End", GameObject.Find("C6a_L10e_MarienBridge"), trigger => Set(trigger, "m_requiredState", State(50900)));
        Run(2.5f);
        Assert.Null(GameObject.Find("C6a_L10e_MarienBridge"));
        CreditsController credits = GameObject.Find("Credits").GetComponent<CreditsController>();
        Run(2.5f);
        Assert.False(DIContainer.TransitionManager.IsBlackScreen);
        credits.BackToMainMenuButtonClicked();
        Engine.Tick(0.05f);
        Assert.Null(GameObject.Find("Credits"));
        Assert.Equal("Menu_Start", Engine.LoadedLevels[Engine.LoadedLevels.Count - 1]);

        GameObject demo = MakeScript<DemoEndScreen>("DemoEnd").gameObject;
        // RestartGame loads Root, which needs a factory.
        Levels["Root"] = () => Make("Root").AddComponent<MONController>();
        MakeScript<EndScreenManager>("EndScreen").RestartGame();
        Run(0.1f);
        // Unity's == reports a destroyed object as null. Assert.Null would still see the live C#
        // reference.
        Assert.True(demo == null);
        Assert.Null(GameObject.Find("EndScreen"));
        // The restart keeps the same controller.
        Assert.Same(controller, MONController.Instance);
        GameObject.Find("Menu_Start").GetComponent<StartScreenManager>().ContinueGame();
        // After a restart, Continue asks for the difficulty like a new game does.
        Assert.True(controller.StartOnDifficultyAccept);
    }

    [Fact]
    public void ThePayWallSendsAnUnpaidPlayerToTheMainMenuAndLetsAPaidOneOn()
    {
        MONController controller = Boot();
        controller.InitializeGame();
        Run(2.5f);
        PayWallManager payWall = MakeScript<PayWallManager>("PayWall", GameObject.Find("C1a_L1a_Outside_Night"), script => Set(script, "m_endState", State(21007)));
        GameObject popup = (GameObject)Get(payWall, "m_payWallPopup");
        controller.Model.SetStateActive(21007);
        Engine.Tick(0.05f);
        Assert.True(popup.activeSelf);

        payWall.BuyFullVersionYes();
        Engine.Tick(0.05f);
        // Purchases fail by default, so Yes leaves the free version and returns to the menu.
        Assert.False(controller.FullVersion);
        Assert.Null(GameObject.Find("C1a_L1a_Outside_Night"));
        Assert.Equal("Menu_Start", Engine.LoadedLevels[Engine.LoadedLevels.Count - 1]);

        // Reset in finally so successful purchases never leak into other tests.
        IAP.PurchasesSucceed = true;
        try
        {
            payWall = MakeScript<PayWallManager>("PayWall");
            payWall.BuyFullVersionYes();
        }
        finally
        {
            IAP.PurchasesSucceed = false;
        }
        Assert.True(controller.FullVersion);
        Assert.True(((GameObject)Get(payWall, "m_chapterTransition")).activeSelf);
        Assert.False(((GameObject)Get(payWall, "m_payWallPopup")).activeSelf);
        // With the full version bought, a new pay wall destroys itself within a tick.
        GameObject skipped = MakeScript<PayWallManager>("PayWall").gameObject;
        Engine.Tick(0.05f);
        Assert.True(skipped == null);
        // Reset so the free version holds again.
        controller.FullVersion = false;
    }

    [Fact]
    public void AchievementsAreTrackedThroughTheNullManagerAndTheGameCenterFails()
    {
        // Outside the device the achievement manager only logs.
        DIContainerSocial.GetAchievementManager().TrackAchievement(MonAchievementIds.Hacker);
        Assert.Contains("Log: Track Achievement Hacker", Log);

        // The Game Center manager fails to authenticate here, and then also fails to report.
        IAchievementManager gameCenter = new AchievementManagerIOsImpl();
        gameCenter.Init();
        gameCenter.TrackAchievement(MonAchievementIds.Hacker);
        Assert.Contains("Log: Failed to authenticate", Log);
        Assert.Contains("Log: Failed to report achievement ach_mon_08", Log);
    }
}
