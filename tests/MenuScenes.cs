/*
 * Builds the menu scenes object by object under the names their screens look up, and wires toggles
 * to screen methods through Wire. Each construction launches the game, runs a frame and adds the
 * InputSystem before a test builds any scene. BuildModeSelection and BuildCharacterSelect make
 * their objects, add each screen component after its children and call StartScene;
 * EnterModeSelection then plays the mode selection's entry. BuildStaminaMeter is shared with the
 * match scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu scenes, built as the scenes hold them: the objects each screen finds by name, and the
/// toggles wired to the screen's methods as the scene wires them.
/// </summary>
public abstract class MenuTest : GameTest
{
    /// <summary>
    /// Path prefixes shared by these builders and the tests; STAMINA_METER nests under DUEL.
    /// </summary>
    protected const string DUEL = "Canvas/Panel_Main/Panel_Duel/";
    protected const string OPTIONS = "Canvas/Panel_Main/Panel_Options/";
    protected const string ARCHIVE = "Canvas/Panel_Main/Panel_Archive/";
    protected const string PANEL_BUTTONS = "Canvas/Panel_Bottom/Toggle_PanelButtons/";
    protected const string STAMINA_METER = DUEL + "Stamina_Card/Toggle_Stamina/StaminaMeter";

    /// <summary>
    /// Runs for every test class derived from this one, before the test's own body.
    /// </summary>
    protected MenuTest()
    {
        Launcher.Launch();
        Engine.Frame();
        Make<Jigsaw.InputSystem>("InputSystem");
    }

    protected static T Find<T>(string path)
    {
        // GameObject.Find sees only active objects and returns null otherwise, so this throws
        // NullReferenceException for a missing or inactive path.
        return GameObject.Find(path).GetComponent<T>();
    }

    protected GameModeSelection BuildModeSelection()
    {
        GameModeSelection screen = Make("GameModeSelection", typeof(Animator)).AddComponent<GameModeSelection>();
        Make<Text>("Canvas/Panel_Header/Text_PanelTitle");
        Make("Canvas/Panel_Main", typeof(RectTransform));
        foreach (string text in new[] { "Text_Intensity", "Text_Rounds", "Text_GameModeDesc", "Text_Stamina", "Text_EstimatedTime", "Button_Begin/Text_Label" })
        {
            Make<Text>(DUEL + text);
        }
        // The intensity and rounds listeners act only when their toggle turns on, so a toggle
        // turned off by a new choice sends nothing. Each lambda captures its own level or round
        // count.
        Group(new[] { "Easy", "Medium", "Hard" }.Select(level => Wire(DUEL + "Toggle_Intensity/Toggle_Intensity_" + level, on => { if (on) { screen.ToggleGameMode(level); } })).ToArray());
        Group(new[] { 1, 3, 5 }.Select(rounds => Wire(DUEL + "Toggle_Rounds/Toggle_Rounds_" + rounds, on => { if (on) { screen.ToggleRounds(rounds); } })).ToArray());
        foreach (string text in new[] { "Text_GameMode", "Text_GamesPlayed", "Text_RoundsPlayed", "Text_TimePlayed", "Text_TotalMatches", "Text_FavouriteChar" })
        {
            Make<Text>(ARCHIVE + text);
        }
        Make<Image>(ARCHIVE + "Image_FavouriteChar");
        // These four listeners ignore the value, so turning a toggle off calls the screen just as
        // turning it on does.
        Wire(OPTIONS + "Toggle_Music", on => screen.ToggleMusic());
        Wire(OPTIONS + "Toggle_SFX", on => screen.ToggleSFX());
        Wire(OPTIONS + "Toggle_Hints", on => screen.ToggleHints());
        Wire(OPTIONS + "Toggle_WelderiaCredits", on => screen.ToggleOptionDisplay());
        Make<Text>(OPTIONS + "Text_Info_Credits");
        Make<Text>(OPTIONS + "Text_Info_Welderia");
        Make<Image>(DUEL + "Image_Fade");
        Make<Toggle>(DUEL + "Stamina_Card/Toggle_Stamina");
        Make<CanvasGroup>(DUEL + "Stamina_Card/Toggle_Stamina/Available");
        BuildStaminaMeter(STAMINA_METER);
        Make<Button>(DUEL + "Button_Begin");
        Make<Button>(DUEL + "Button_Help");
        // Panel buttons send TOGGLE_ plus the upper-cased name: TOGGLE_DUEL, TOGGLE_ARCHIVE and
        // TOGGLE_OPTIONS.
        Group(new[] { "Duel", "Archive", "Options" }.Select(panel => Wire(PANEL_BUTTONS + "Toggle_" + panel, on => { if (on) { screen.TogglePanel("TOGGLE_" + panel.ToUpper()); } })).ToArray());
        Make("Canvas/StaminaRefillOverlay/Panel_Data/Content");
        Make<CanvasGroup>("Canvas/StaminaRefillOverlay/Panel_Data/Panel_Interstitial");
        Make<Text>("Canvas/StaminaRefillOverlay/Panel_Data/Panel_Interstitial/Text_Timer");
        Make<StaminaRefill>("Canvas/StaminaRefillOverlay");
        Make("Canvas/LeaveGameOverlay/Panel_Data");
        Make<LeaveGame>("Canvas/LeaveGameOverlay");
        Make<ScreenSwipe>("ScreenSwipe");
        Make("Background_Beams/ThinPole_Glow", typeof(SpriteRenderer), typeof(SimpleAnim));
        // The game-modes help panel gets four background images, and the first-time panel gets
        // only what BuildHelpPanel always adds.
        BuildHelpPanel<HelpPanelGameModes>("Panel_GameModes", "BG-1", "BG-3", "BG-4", "BG-5");
        BuildHelpPanel<HelpPanelFirstTime>("Panel_FirstTime");
        StartScene();
        return screen;
    }

    /// <summary>
    /// Starts the mode selection as its scene does: the enter clip calls StartTransitionIn and, at
    /// its end, sets the screen idle.
    /// </summary>
    protected GameModeSelection EnterModeSelection()
    {
        GameModeSelection screen = BuildModeSelection();
        Engine.Frame();
        screen.StartTransitionIn();
        screen.SetAnimState(ComponentBase.AnimState.State_Idle);
        Engine.Run(1.0f);
        return screen;
    }

    protected CharacterSelect BuildCharacterSelect()
    {
        CharacterSelect screen = Make("CharacterSelect", typeof(Animator)).AddComponent<CharacterSelect>();
        foreach (string side in new[] { "Bottom", "Top" })
        {
            string panel = "Canvas/" + side + "CharacterPlayerPanel";
            foreach (string image in new[] { "Image_Character", "Image_CharacterOutline" })
            {
                Make<Image>(panel + "/" + image);
            }
            foreach (string text in new[] { "Text_Bio", "Text_CharacterName", "Toggle_Begin/Text_Button" })
            {
                Make<Text>(panel + "/" + text);
            }
            foreach (string button in new[] { "Button_ChangeLeft", "Button_ChangeRight", "Button_Back" })
            {
                Make<Button>(panel + "/" + button);
            }
            Make<RectTransform>(panel + "/Mask_Sheen/Image_Sheen");
            // CharacterPlayerPanel goes on after its children and before its Begin toggle, whose
            // listener captures it, so each side's toggle calls its own panel's SelectCharacter.
            CharacterPlayerPanel playerPanel = Make<CharacterPlayerPanel>(panel);
            Wire(panel + "/Toggle_Begin", on => playerPanel.SelectCharacter());
        }
        BuildStaminaMeter("StaminaMeter");
        StartScene();
        return screen;
    }

    private Toggle Wire(string path, Action<bool> listener)
    {
        Toggle toggle = Make<Toggle>(path);
        toggle.onValueChanged.AddListener(listener);
        return toggle;
    }

    protected void BuildStaminaMeter(string path)
    {
        // Five toggles, Toggle_Stamina_1 to Toggle_Stamina_5, each with an on image and two
        // animated images; StaminaMeter then goes on the parent.
        for (int i = 1; i <= 5; i++)
        {
            string stamina = path + "/Toggle_Stamina_" + i;
            Make<Toggle>(stamina);
            Make<Image>(stamina + "/Toggle_On");
            Make(stamina + "/Image_StaminaEffect", typeof(Image), typeof(SimpleAnim));
            Make(stamina + "/Image_StaminaRequired", typeof(Image), typeof(SimpleAnim));
        }
        Make<StaminaMeter>(path);
    }

    /// <summary>
    /// Every help panel gets hide and show locations, the listed images plus Image_Petey, a
    /// scrolling help text and a tap text; T goes on last.
    /// </summary>
    private void BuildHelpPanel<T>(string name, params string[] images) where T : Component
    {
        foreach (string child in new[] { "Location_Hide", "Location_Show" })
        {
            Make(name + "/Panel_Data/" + child);
        }
        foreach (string image in images.Concat(new[] { "Image_Petey" }))
        {
            Make<Image>(name + "/Panel_Data/" + image);
        }
        Make(name + "/Panel_Data/Text_Help1", typeof(Text), typeof(TextScrollDisplay));
        Make<Text>(name + "/Panel_Data/Text_Tap");
        Make<T>(name);
    }
}
