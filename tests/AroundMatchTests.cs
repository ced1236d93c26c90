/*
 * Drives whole matches through the scene UI to check what happens around board play: the round
 * winner's modifier pick, the post-game rematch and stamina refill, the settings panel opened from
 * a portrait, and the help walkthrough. Each test builds a match through the MatchTest base. It
 * then advances frames with PlayUntil or RunUntil until a UI text or a scene change appears.
 * Finally it reads the result back from canvas objects, saved game data or the analytics tracker.
 * Find and WinnersToggle locate UI by hierarchy path or by name, so renaming panels or children in
 * the scene breaks these lookups.
 */
using System.Collections.Generic;
using System.Linq;
using Jigsaw;
using Tracking;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AroundMatchTests : MatchTest
{
    /// <summary>
    /// Joins a panel path and a child path under the canvas. For example, Find("TopModifierPanel",
    /// "PanelData/Modifier1/Button/Text") looks up
    /// "TopModifierPanel/PanelData/Modifier1/Button/Text" and returns its Text.
    /// </summary>
    private Text Find(string path, string child)
    {
        return Canvas.FindChild(path + "/" + child).GetComponent<Text>();
    }

    [Fact]
    public void RoundWinnerPicksAModifier()
    {
        BuildMatch(GAMEMODE.MEDIUM_3);
        string[] sides = { "Bottom", "Top" };
        // Plays until either side's first modifier button has a label, which marks that side as
        // the round winner. The next line repeats the check to name the side; First prefers
        // "Bottom" when both are filled.
        PlayUntil(() => sides.Any(side => !string.IsNullOrEmpty(Find(side + "ModifierPanel", "PanelData/Modifier1/Button/Text").text)));
        string winner = sides.First(side => !string.IsNullOrEmpty(Find(side + "ModifierPanel", "PanelData/Modifier1/Button/Text").text));
        // While the pick is on screen, the banner moves off "Hidden" to the winner's side name. It
        // returns to "Hidden" once a choice is made.
        RunUntil(() => "Hidden" != AdNetwork.AdNetworkService.BannerPosition, 5);
        Assert.Equal(winner, AdNetwork.AdNetworkService.BannerPosition);
        // No modifier is active before the pick, so the Single call below finds exactly the chosen
        // one.
        Assert.Empty(GAMEMODS.GETACTIVATEDMODIFIERS());

        GameObject.Find("Canvas/" + winner + "ModifierPanel").GetComponent<ModifierPanel>().SelectOption(1);
        RunUntil(() => "Hidden" == AdNetwork.AdNetworkService.BannerPosition, 5);
        GameModifier picked = GAMEMODS.GETACTIVATEDMODIFIERS().Single();
        // The chosen button's label must be the localized name of the activated modifier. The
        // tracker must also hold a ModifierPick event containing that modifier's ID.
        Assert.Equal(LOCO.TEXT(picked.NameLocID), Find(winner + "ModifierPanel", "PanelData/Modifier1/Button/Text").text);
        Assert.Contains("ModifierPick/" + picked.ID + "/", GameObject.Find("GoogleAnalytics").GetComponent<GoogleAnalyticsTracker>().Events);
    }

    /// <summary>
    /// Single throws if no toggle under the canvas has this name, or if more than one does.
    /// </summary>
    private Toggle WinnersToggle(string name)
    {
        return Canvas.gameObject.GetComponentsInChildren<Toggle>().Single(toggle => name == toggle.name);
    }

    /// <summary>
    /// Saves the stamina before the match is built, so the rematch tests start from a known value.
    /// It then plays an EASY_1 match to its end. One post-game screen must read "Defeated" and the
    /// other "Winner!"; they are sorted, so either side may win. Each side's first scoreboard line
    /// must show the localized text of a LOC field whose name starts with ID_POST_GAME_PANEL.
    /// </summary>
    private void PlayToPostGame(int stamina)
    {
        GAMEDATA.SETINTSAVE(DATA.ID_STAMINA, stamina);
        BuildMatch(GAMEMODE.EASY_1);
        Text bottomResult = Find("PostGamePanels", "PanelData/BottomPostGameScreen/Text_Result");
        PlayUntil(() => !string.IsNullOrEmpty(bottomResult.text));
        Text topResult = Find("PostGamePanels", "PanelData/TopPostGameScreen/Text_Result");
        Assert.Equal(new[] { "Defeated", "Winner!" }, new[] { bottomResult.text, topResult.text }.OrderBy(text => text));
        foreach (string side in new[] { "Bottom", "Top" })
        {
            Transform line = Canvas.FindChild("PostGamePanels/PanelData/" + side + "PostGameScreen/Scoreboard/Stat_0");
            Assert.Contains(line.FindChild("Text_Stat").GetComponent<Text>().text, typeof(LOC).GetFields().Where(field => field.Name.StartsWith("ID_POST_GAME_PANEL")).Select(field => LOCO.TEXT((string)field.GetValue(null))));
            // int.Parse throws on a non-numeric value and so fails the test; the parsed number
            // itself is not used.
            int.Parse(line.FindChild("Text_Value").GetComponent<Text>().text);
        }
    }

    [Fact]
    public void WinnersRematchSpendsStaminaAndReloadsTheMatch()
    {
        PlayToPostGame(CommonDefines.MAX_STAMINA);
        WinnersToggle("Toggle_Rematch").isOn = true;
        Assert.True(RunUntil(() => SCENE._05_MAIN_GAME == SceneManager.LoadedScene));
        // Reset drops unsaved values and reads the saved ones, so the check sees the stored
        // stamina: full stamina minus the active mode's Stamina cost.
        GameDataSystem.GetInstance().Reset();
        Assert.Equal(CommonDefines.MAX_STAMINA - GameModeDataManager.GetInstance().GetActiveGameMode().Stamina, GAMEDATA.GETINT(DATA.ID_STAMINA));
    }

    [Fact]
    public void RematchShortOfStaminaOpensTheRefill()
    {
        PlayToPostGame(0);
        WinnersToggle("Toggle_Rematch").isOn = true;
        // The condition never holds, so this only runs frames for the whole limit of 2 before
        // checking the refill overlay.
        RunUntil(() => false, 2);
        Assert.True(Canvas.FindChild("PostGamePanels/PanelData/StaminaRefillOverlay").GetComponent<StaminaRefill>().IsBusy());
        // With zero stamina no scene load starts, so LoadedScene stays null.
        Assert.Null(SceneManager.LoadedScene);
    }

    [Fact]
    public void PortraitOpensSettingsWhoseSwitchesSaveAndQuitLeaves()
    {
        BuildMatch(GAMEMODE.EASY_1);
        WaitForNextTurn();
        GameObject portrait = GameObject.Find("BottomCharacterGamePanel/Panel_PlayerDeck/Image_Character/Character_Profile");
        // A single touch that begins at the portrait's position opens the bottom player's settings
        // panel after one frame, starting its ShowPanel animation.
        Input.SetTouches(new Touch { fingerId = 3, phase = TouchPhase.Began, position = portrait.transform.position });
        Engine.Frame();
        GameSettingsPanel settings = GameObject.Find("Canvas/BottomGameSettingsPanel").GetComponent<GameSettingsPanel>();
        Assert.Equal("ShowPanel", settings.GetComponent<Animator>().PlayedState);
        // Sets the state the show animation would reach, so IsActive can be checked after one
        // frame.
        settings.SetPanelState(GameSettingsPanel.PanelState.State_Showing);
        Engine.Frame();
        Assert.True(settings.IsActive());

        settings.transform.FindChild("PanelData/Settings_Base/Toggle_Music").GetComponent<Toggle>().isOn = false;
        RunUntil(() => false, 1);
        settings.transform.FindChild("PanelData/Settings_Base/Toggle_SFX").GetComponent<Toggle>().isOn = false;
        RunUntil(() => false, 1);
        // Switching music off on the bottom panel also shows as off on the top panel's toggle. The
        // reads after Reset show that both switches were saved.
        Assert.False(GameObject.Find("Canvas/TopGameSettingsPanel/PanelData/Settings_Base/Toggle_Music").GetComponent<Toggle>().isOn);
        GameDataSystem.GetInstance().Reset();
        Assert.False(GAMEDATA.GETBOOL(DATA.ID_SETTING_MUSIC));
        Assert.False(GAMEDATA.GETBOOL(DATA.ID_SETTING_SFX));

        // Resuming and setting the idle state closes the panel. QuitGame then loads the game mode
        // selection scene.
        settings.ResumeGame();
        settings.SetPanelState(GameSettingsPanel.PanelState.State_Idle);
        Engine.Frame();
        Assert.False(settings.IsActive());
        settings.QuitGame();
        Assert.True(RunUntil(() => SCENE._03_GAME_MODE_SELECTION == SceneManager.LoadedScene));
    }

    [Fact]
    public void WalkthroughYesPlaysTheDemoAndLeavesTheBoardClear()
    {
        // With true as the second argument, the help check panels appear; the waits below rely on
        // this.
        BuildMatch(GAMEMODE.EASY_3, true);
        Text helpText = GameObject.Find("Canvas/HelpCheckPanels/BottomHelpCheckPanel/PanelData/Petey_Text/Text_Help").GetComponent<Text>();
        HashSet<string> shown = new HashSet<string>();
        RunUntil(() => GameObject.Find("Canvas/HelpCheckPanels/BottomHelpCheckPanel/PanelData/Toggle_Yes") != null, 10);
        GameObject.Find("Canvas/HelpCheckPanels/BottomHelpCheckPanel/PanelData/Toggle_Yes").GetComponent<Toggle>().isOn = true;
        // Collects the help text of every frame until input is enabled again, which ends the demo.
        // The set must include the two named steps, and afterwards no tile may hold a card.
        Assert.True(RunUntil(() => { shown.Add(helpText.text); return INPUT.IS_ENABLED(); }, 300, true));
        Assert.Contains(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_POWER_TRIP13A), shown);
        Assert.Contains(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_POWER_TRIP14), shown);
        Assert.True(Object.FindObjectsOfType(typeof(GameBoardTile)).Cast<GameBoardTile>().All(tile => tile.IsEmpty()));
    }

    [Fact]
    public void WalkthroughNoClosesIt()
    {
        BuildMatch(GAMEMODE.EASY_1, true);
        // Both sides must answer No before input comes back within 60; the bottom panel's data is
        // then gone.
        foreach (string side in new[] { "Bottom", "Top" })
        {
            string toggle = "Canvas/HelpCheckPanels/" + side + "HelpCheckPanel/PanelData/Toggle_No";
            RunUntil(() => GameObject.Find(toggle) != null, 10);
            GameObject.Find(toggle).GetComponent<Toggle>().isOn = true;
        }
        Assert.True(RunUntil(() => INPUT.IS_ENABLED(), 60, true));
        Assert.Null(GameObject.Find("Canvas/HelpCheckPanels/BottomHelpCheckPanel/PanelData"));
    }
}
