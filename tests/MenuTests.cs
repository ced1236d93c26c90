/*
 * Tests the menu screens by building each through MenuTest and driving it with toggles, key and
 * touch input and runs of frames. The mode selection tests seed stats and stamina, then check the
 * texts shown, the stamina gate on Begin, both ways of refilling stamina, saved options, the help
 * panels, swipes and the leave overlay. The character select tests check that both players being
 * ready spends stamina and loads the match, that stepping changes and saves the pick, and that
 * back returns to mode selection. The transition test counts the events a recording screen
 * receives.
 */
using System.Collections.Generic;
using System.Linq;
using Jigsaw;
using Tracking;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ModeSelectionTests : MenuTest
{
    /// <summary>
    /// Records one game of the mode for both Ember and Frost, credits each with the same seconds,
    /// then saves.
    /// </summary>
    private static void RecordGame(string modeID, int seconds)
    {
        StatsDataGame game = StatsDataManager.GetInstance().InitGameMode(modeID);
        foreach (string character in new[] { "Ember", "Frost" })
        {
            game.InitCharacterData(character).GamesPlayed++;
            game.InitCharacterData(character).TimePlayedSeconds += seconds;
        }
        StatsDataManager.GetInstance().SaveData();
    }

    /// <summary>
    /// Turning a toggle on is what calls the screen, through the listeners BuildModeSelection
    /// wired; one second then runs.
    /// </summary>
    private static void ChooseMode(string intensity, int rounds)
    {
        Find<Toggle>(DUEL + "Toggle_Intensity/Toggle_Intensity_" + intensity).isOn = true;
        Find<Toggle>(DUEL + "Toggle_Rounds/Toggle_Rounds_" + rounds).isOn = true;
        Engine.Run(1.0f);
    }

    [Fact]
    public void ChosenModeIsShownAndBeginLoadsCharacterSelect()
    {
        RecordGame(GAMEMODE.MEDIUM_3, 150);
        GameModeSelection screen = EnterModeSelection();
        ChooseMode("Easy", 1);
        // Nothing was recorded for Easy with 1 round, so no estimate is shown; the 150 seconds
        // recorded for Medium 3 show as 2:30.
        Assert.Equal("Estimated time: not available", Find<Text>(DUEL + "Text_EstimatedTime").text);
        ChooseMode("Medium", 3);
        Assert.Equal(LOCO.TEXT("GameMode.PowerTrip.GameDesc.Medium3"), Find<Text>(DUEL + "Text_GameModeDesc").text);
        Assert.Equal("Estimated time: 2:30", Find<Text>(DUEL + "Text_EstimatedTime").text);
        Assert.Equal(3, Find<StaminaMeter>(STAMINA_METER).GetStaminaRequired());

        screen.BeginGame();
        Assert.True(Engine.RunUntil(() => SCENE._04_CHARACTER_SELECT == SceneManager.LoadedScene, 5));
        Assert.Equal(GAMEMODE.MEDIUM_3, GameModeDataManager.GetInstance().GetActiveGameMode().ID);
        // The rounds choice is saved as ID_GAME_WINS, 3 for Medium 3.
        Assert.Equal(3, GAMEDATA.GETINT(DATA.ID_GAME_WINS));
    }

    /// <summary>
    /// Hard with 5 rounds begins with 5 stamina and not with 4, which puts its cost at 5. When it
    /// cannot begin, the refill overlay is busy instead of the transition.
    /// </summary>
    [Theory]
    [InlineData(5, true)]
    [InlineData(4, false)]
    public void BeginNeedsTheModesStaminaCost(int stamina, bool begins)
    {
        GAMEDATA.SETINTSAVE(DATA.ID_STAMINA, stamina);
        GameModeSelection screen = EnterModeSelection();
        ChooseMode("Hard", 5);
        StaminaRefill refill = Find<StaminaRefill>("Canvas/StaminaRefillOverlay");
        screen.BeginGame();
        Engine.Run(2.0f);
        Assert.Equal(begins, SCREEN_TRANSITION.IS_ENABLED());
        Assert.Equal(!begins, refill.IsBusy());
    }

    [Fact]
    public void RefillOfflineCountsDownThenFillsStamina()
    {
        // With one stamina, the countdown first shows INTERSTITIAL_AD_TIMER. Stamina is still 1
        // one second before the end and is MAX_STAMINA once the refill is no longer busy.
        GAMEDATA.SETINTSAVE(DATA.ID_STAMINA, 1);
        GameModeSelection screen = EnterModeSelection();
        StaminaRefill refill = Find<StaminaRefill>("Canvas/StaminaRefillOverlay");
        refill.ShowOverlay();
        refill.RefillStamina();
        Text timer = refill.transform.FindChild("Panel_Data/Panel_Interstitial/Text_Timer").GetComponent<Text>();
        Assert.True(Engine.RunUntil(() => CommonDefines.INTERSTITIAL_AD_TIMER.ToString() == timer.text, 5));
        Engine.Run(CommonDefines.INTERSTITIAL_AD_TIMER - 1.0f);
        Assert.Equal(1, GAMEDATA.GETINT(DATA.ID_STAMINA));
        Assert.True(Engine.RunUntil(() => !refill.IsBusy(), 10));
        GameDataSystem.GetInstance().Reset();
        Assert.Equal(CommonDefines.MAX_STAMINA, GAMEDATA.GETINT(DATA.ID_STAMINA));
    }

    [Fact]
    public void WatchedVideoFillsStamina()
    {
        GAMEDATA.SETINTSAVE(DATA.ID_STAMINA, 0);
        GameModeSelection screen = EnterModeSelection();
        StaminaRefill refill = Find<StaminaRefill>("Canvas/StaminaRefillOverlay");
        refill.ShowOverlay();
        // The test video is switched off in finally, so a throw from setup or show cannot leave it
        // on for later tests.
        AdNetwork.AdNetworkService.SetTestVideo(true, true);
        try
        {
            AdManager.SetupVideos();
            AdManager.ShowVideo();
        }
        finally
        {
            AdNetwork.AdNetworkService.SetTestVideo(false, false);
        }
        Assert.True(Engine.RunUntil(() => !refill.IsBusy(), 10));
        Assert.Equal(CommonDefines.MAX_STAMINA, GAMEDATA.GETINT(DATA.ID_STAMINA));
    }

    [Fact]
    public void ArchiveOptionsAndCreditsShowAndSave()
    {
        // Games of 60 and 90 seconds show as two games and 00:02:30, with Ember as the favourite.
        RecordGame(GAMEMODE.EASY_1, 60);
        RecordGame(GAMEMODE.HARD_1, 90);
        EnterModeSelection();
        Assert.Equal("Games played: 2", Find<Text>(ARCHIVE + "Text_GamesPlayed").text);
        Assert.Equal("Time played: 00:02:30", Find<Text>(ARCHIVE + "Text_TimePlayed").text);
        Assert.Equal("Favourite character: Ember", Find<Text>(ARCHIVE + "Text_FavouriteChar").text);

        // Turning the three option toggles off must save all three settings as false.
        Find<Toggle>(OPTIONS + "Toggle_Music").isOn = false;
        Find<Toggle>(OPTIONS + "Toggle_SFX").isOn = false;
        Find<Toggle>(OPTIONS + "Toggle_Hints").isOn = false;
        Engine.Run(1.0f);
        GameDataSystem.GetInstance().Reset();
        Assert.False(GAMEDATA.GETBOOL(DATA.ID_SETTING_MUSIC));
        Assert.False(GAMEDATA.GETBOOL(DATA.ID_SETTING_SFX));
        Assert.False(GAMEDATA.GETBOOL(DATA.ID_SETTING_HINTS));

        // Find sees only active objects, so a null after turning the credits toggle on means
        // Text_Info_Welderia is now inactive.
        Assert.True(GameObject.Find(OPTIONS + "Text_Info_Welderia").activeSelf);
        Find<Toggle>(OPTIONS + "Toggle_WelderiaCredits").isOn = true;
        Assert.True(GameObject.Find(OPTIONS + "Text_Info_Credits").activeSelf);
        Assert.Null(GameObject.Find(OPTIONS + "Text_Info_Welderia"));
    }

    [Fact]
    public void FirstTimeHelpShowsOnceThenGameModeHelpOnRequest()
    {
        GameModeSelection screen = EnterModeSelection();
        GameObject firstTimeHelp = GOBBER.GET("Panel_FirstTime").transform.FindChild("Panel_Data").gameObject;
        GameObject helpButton = GameObject.Find(DUEL + "Button_Help");
        // The first-time help shows on entry; taps hide it, and the first-time flag is then saved
        // as false.
        Assert.True(TapUntil(() => !firstTimeHelp.activeSelf));
        GameDataSystem.GetInstance().Reset();
        Assert.False(GAMEDATA.GETBOOL(DATA.ID_FIRST_TIME_PLAYER));

        // While the game-modes help shows, the help button is inactive; taps close the help and
        // bring the button back.
        screen.ShowHelpPanel();
        Assert.False(helpButton.activeSelf);
        Assert.True(TapUntil(() => helpButton.activeSelf));
    }

    /// <summary>
    /// One touch begins at fromX and ends at toX at y 500, one frame each, then one second runs. A
    /// swipe from 200 to 800 goes from Duel to Archive, and one from 800 to 200 goes back to Duel.
    /// </summary>
    private static void Swipe(float fromX, float toX)
    {
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = new Vector2(fromX, 500) });
        Engine.Frame();
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended, position = new Vector2(toX, 500) });
        Engine.Frame();
        Engine.Run(1.0f);
    }

    [Fact]
    public void SwipesChangePanelAndBackTogglesLeaveOverlay()
    {
        // The flag is cleared so that the first-time help does not open on entry.
        GAMEDATA.SETBOOLSAVE(DATA.ID_FIRST_TIME_PLAYER, false);
        EnterModeSelection();
        Swipe(200, 800);
        Assert.True(Find<Toggle>(PANEL_BUTTONS + "Toggle_Archive").isOn);
        Swipe(800, 200);
        Assert.True(Find<Toggle>(PANEL_BUTTONS + "Toggle_Duel").isOn);

        LeaveGame leaveGame = Find<LeaveGame>("Canvas/LeaveGameOverlay");
        // Escape opens the leave overlay and a second escape closes it; a frame runs after each
        // key.
        Input.SetKeyDown("escape");
        Engine.Frame();
        Assert.True(leaveGame.IsBusy());
        Input.SetKeyDown("escape");
        Engine.Frame();
        Assert.False(leaveGame.IsBusy());
    }
}

public class CharacterSelectTests : MenuTest
{
    private CharacterSelect EnterCharacterSelect()
    {
        // The mode is set before the scene is built, and its stamina cost is what the ready test
        // expects to be spent.
        GameModeDataManager.GetInstance().SetGameMode(GAMEMODE.EASY_3);
        CharacterSelect screen = BuildCharacterSelect();
        Engine.Run(1.0f);
        return screen;
    }

    [Fact]
    public void BothReadySpendStaminaAndLoadTheMatch()
    {
        EnterCharacterSelect();
        Find<Toggle>("Canvas/BottomCharacterPlayerPanel/Toggle_Begin").isOn = true;
        Find<Toggle>("Canvas/TopCharacterPlayerPanel/Toggle_Begin").isOn = true;
        // Back while the stamina is being spent does not stop the game starting
        Assert.True(Engine.RunUntil(() => Find<CharacterPlayerPanel>("Canvas/BottomCharacterPlayerPanel").IsCharacterSelected() && Find<CharacterPlayerPanel>("Canvas/TopCharacterPlayerPanel").IsCharacterSelected(), 10));
        Input.SetKeyDown("escape");
        Assert.True(Engine.RunUntil(() => SCENE._05_MAIN_GAME == SceneManager.LoadedScene, 10));
        GameDataSystem.GetInstance().Reset();
        // The value read after the reset must be MAX_STAMINA less the Easy 3 cost.
        Assert.Equal(CommonDefines.MAX_STAMINA - GameModeDataManager.GetInstance().GetGameMode(GAMEMODE.EASY_3).Stamina, GAMEDATA.GETINT(DATA.ID_STAMINA));
        // Bottom picks Ember and top picks Frost, one tracker event each, in that order.
        Assert.Equal(new[] { "CharacterPick/Ember/", "CharacterPick/Frost/" }, GameObject.Find("GoogleAnalytics").GetComponent<GoogleAnalyticsTracker>().Events);
    }

    [Fact]
    public void SteppingSkipsTheOtherPlayersCharacter()
    {
        EnterCharacterSelect();
        CharacterPlayerPanel bottom = Find<CharacterPlayerPanel>("Canvas/BottomCharacterPlayerPanel");
        // Bottom starts on Ember; next moves it to Moss and saves that as the bottom character,
        // and previous returns it to Ember.
        bottom.ToggleCharacter(CharacterPlayerPanel.EventID.TOGGLE_NEXT);
        Engine.Run(1.0f);
        Assert.Equal("Moss", bottom.GetCharacter().ID);
        Assert.Equal("Moss", GAMEDATA.GETSTRING(DATA.ID_BOTTOM_CHARACTER));
        bottom.ToggleCharacter(CharacterPlayerPanel.EventID.TOGGLE_PREV);
        Engine.Run(1.0f);
        Assert.Equal("Ember", bottom.GetCharacter().ID);
    }

    [Fact]
    public void BackGoesToModeSelection()
    {
        EnterCharacterSelect();
        Input.SetKeyDown("escape");
        Assert.True(Engine.RunUntil(() => SCENE._03_GAME_MODE_SELECTION == SceneManager.LoadedScene, 5));
    }
}

public class ScreenTransitionTests : MenuTest
{
    /// <summary>
    /// Records the ID of every screen event it receives and ignores control events.
    /// </summary>
    private class RecordingScreen : Screen
    {
        public readonly List<string> Events = new List<string>();
        public override void HandleScreenEvent(string eventID, string eventValue = "") { Events.Add(eventID); }
        protected override void HandleControlEvent(string controlID, string eventID, string eventValue) { }
    }

    [Fact]
    public void SecondTransitionWhileOneRunsIsIgnoredAndCoverStays()
    {
        RecordingScreen screen = Make("Screen", typeof(Animator)).AddComponent<RecordingScreen>();
        StartScene();
        // Two TRANS_OUT calls in a row give a single TRANSITION_OUT event. The cover stays enabled
        // until TRANS_IN, which sends TRANSITION_IN and turns the cover off.
        SCREEN_TRANSITION.TRANS_OUT(screen);
        SCREEN_TRANSITION.TRANS_OUT(screen);
        Engine.Run(2.0f);
        Assert.Equal(new[] { SCREEN_TRANSITION.TRANSITION_OUT }, screen.Events);
        Assert.True(SCREEN_TRANSITION.IS_ENABLED());
        SCREEN_TRANSITION.TRANS_IN(screen);
        Engine.Run(2.0f);
        Assert.False(SCREEN_TRANSITION.IS_ENABLED());
        Assert.Equal(SCREEN_TRANSITION.TRANSITION_IN, screen.Events.Last());
    }
}
