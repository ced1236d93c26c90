/*
 * Runs the game mode selection screen. It has three side-by-side panels: duel setup, play
 * statistics and options. A panel comes into view when the single main RectTransform slides to
 * that panel's x position, chosen by the bottom toggles or by swipes. InitScreen caches managers,
 * UI components and the two overlays, and PostStart sets the default toggle states and plays the
 * enter animation. The chosen intensity and round count form an ID such as "Easy-3" that selects a
 * GameMode; its stamina cost, compared with the stamina meter, picks a power-up or power-down
 * animation and the begin button's label. BeginGame either opens the stamina refill overlay or
 * starts the out-transition, whose event stores the mode and loads character select.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameModeSelection : Screen
{
    /// <summary>
    /// Animation names passed to DoPlayAnimation.
    /// </summary>
    private class AnimationID
    {
        public static string ENTER_SCREEN = "EnterScreen";
        public static string SHOW_EXTRA_PANEL = "ShowExtraPanel";
        public static string HIDE_EXTRA_PANEL = "HideExtraPanel";
    }

    /// <summary>
    /// Panel control IDs received by TogglePanel; their order in mPanelIDList sets the order swipes
    /// move through.
    /// </summary>
    private class ControlID
    {
        public static string TOGGLE_DUEL = "TOGGLE_DUEL";
        public static string TOGGLE_ARCHIVE = "TOGGLE_ARCHIVE";
        public static string TOGGLE_OPTIONS = "TOGGLE_OPTIONS";
    }

    /// <summary>
    /// Paths containing slashes are full hierarchy paths for GameObject.Find. Bare names such as
    /// TEXT_INFO_CREDITS or PANEL_STAMINA_REFILL are looked up with FindChild under a given parent.
    /// If a scene object is renamed, Find returns null and the chained GetComponent call throws.
    /// </summary>
    private class GameObjectID
    {
        public static string TEXT_PANEL_TITLE = "Canvas/Panel_Header/Text_PanelTitle";

        public static string PANEL_MAIN = "Canvas/Panel_Main";

        public static string TOGGLE_INTENSITY = "Canvas/Panel_Main/Panel_Duel/Toggle_Intensity";
        /// <summary>
        /// Fallback toggles used when the saved game mode can't be mapped to existing toggles in
        /// InitDefaultDuelState.
        /// </summary>
        public static string TOGGLE_INTENSITY_DEFAULT = "Canvas/Panel_Main/Panel_Duel/Toggle_Intensity/Toggle_Intensity_Easy";
        public static string TOGGLE_ROUNDS = "Canvas/Panel_Main/Panel_Duel/Toggle_Rounds";
        public static string TOGGLE_ROUNDS_DEFAULT = "Canvas/Panel_Main/Panel_Duel/Toggle_Rounds/Toggle_Rounds_1";
        public static string TEXT_GAME_MODE_INTENSITY = "Canvas/Panel_Main/Panel_Duel/Text_Intensity";
        public static string TEXT_GAME_MODE_ROUNDS = "Canvas/Panel_Main/Panel_Duel/Text_Rounds";
        public static string TEXT_GAME_MODE_DESC = "Canvas/Panel_Main/Panel_Duel/Text_GameModeDesc";
        public static string TEXT_GAME_MODE_ENERGY = "Canvas/Panel_Main/Panel_Duel/Text_Stamina";
        public static string TEXT_GAME_MODE_EST_TIME = "Canvas/Panel_Main/Panel_Duel/Text_EstimatedTime";

        public static string TEXT_ARCHIVE_GAME_MODE = "Canvas/Panel_Main/Panel_Archive/Text_GameMode";
        public static string TEXT_ARCHIVE_GAMES_PLAYED = "Canvas/Panel_Main/Panel_Archive/Text_GamesPlayed";
        public static string TEXT_ARCHIVE_ROUNDS_PLAYED = "Canvas/Panel_Main/Panel_Archive/Text_RoundsPlayed";
        public static string TEXT_ARCHIVE_TIME_PLAYED = "Canvas/Panel_Main/Panel_Archive/Text_TimePlayed";
        public static string TEXT_ARCHIVE_TOTAL_MATCHES = "Canvas/Panel_Main/Panel_Archive/Text_TotalMatches";
        public static string TEXT_ARCHIVE_FAVOURITE_CHAR = "Canvas/Panel_Main/Panel_Archive/Text_FavouriteChar";
        public static string IMAGE_ARCHIVE_FAVOURITE_CHAR = "Canvas/Panel_Main/Panel_Archive/Image_FavouriteChar";

        public static string TOGGLE_MUSIC = "Canvas/Panel_Main/Panel_Options/Toggle_Music";
        public static string TOGGLE_SFX = "Canvas/Panel_Main/Panel_Options/Toggle_SFX";
        public static string TOGGLE_HINTS = "Canvas/Panel_Main/Panel_Options/Toggle_Hints";
        public static string TOGGLE_WELDERIA_CREDITS = "Canvas/Panel_Main/Panel_Options/Toggle_WelderiaCredits";
        public static string PANEL_OPTIONS = "Canvas/Panel_Main/Panel_Options";
        public static string TEXT_INFO_CREDITS = "Text_Info_Credits";
        public static string TEXT_INFO_WELDERIA = "Text_Info_Welderia";
        
        public static string IMAGE_FADE = "Canvas/Panel_Main/Panel_Duel/Image_Fade";
        public static string TOGGLE_STAMINA_CARD = "Canvas/Panel_Main/Panel_Duel/Stamina_Card/Toggle_Stamina";
        public static string IMAGE_STAMINA_AVAILABLE = "Canvas/Panel_Main/Panel_Duel/Stamina_Card/Toggle_Stamina/Available";
        public static string STAMINA_METER = "Canvas/Panel_Main/Panel_Duel/Stamina_Card/Toggle_Stamina/StaminaMeter";
        public static string BUTTON_BEGIN = "Canvas/Panel_Main/Panel_Duel/Button_Begin";
        public static string BUTTON_HELP = "Canvas/Panel_Main/Panel_Duel/Button_Help";
        public static string TEXT_BUTTON_DUEL = "Canvas/Panel_Main/Panel_Duel/Button_Begin/Text_Label";

        public static string TOGGLE_DUEL = "Canvas/Panel_Bottom/Toggle_PanelButtons/Toggle_Duel";
        public static string TOGGLE_ARCHIVE = "Canvas/Panel_Bottom/Toggle_PanelButtons/Toggle_Archive";
        public static string TOGGLE_OPTIONS = "Canvas/Panel_Bottom/Toggle_PanelButtons/Toggle_Options";

        public static string CANVAS_MAIN = "Canvas";
        public static string PANEL_STAMINA_REFILL = "StaminaRefillOverlay";
        public static string PANEL_LEAVE_GAME = "LeaveGameOverlay";
        public static string SCREEN_SWIPE = "ScreenSwipe";

        public static string BACKGROUND_GLOW = "Background_Beams/ThinPole_Glow";
    }

    private class OptionDisplayID
    {
        public static string OPTION_CREDITS = "Credits";
        public static string OPTION_WELDERIA = "Welderia";
    }

    /// <summary>
    /// Intensity names compared with the ID passed to ToggleGameMode to choose a click sound; they
    /// are also the first token of game mode IDs such as "Hard-5".
    /// </summary>
    private class IntensityLevel
    {
        public static string EASY = "Easy";
        public static string MEDIUM = "Medium";
        public static string HARD = "Hard";
    }

    public float GameModeEnterDelay;
    /// <summary>
    /// Fraction of the slide completed per second; a value of 2 finishes in half a second. It must
    /// be positive or the slide loop in DoPanelTransition never ends.
    /// </summary>
    public float PanelTransitionSpeed;
    /// <summary>
    /// Target anchoredPosition.x of the main panel for the duel, archive and options panels.
    /// </summary>
    public float PanelDuelX;
    public float PanelArciveX;
    public float PanelOptionsX;
    /// <summary>
    /// Progress per second for both the title fade-out and fade-in.
    /// </summary>
    public float PanelTitleFadeSpeed;
    /// <summary>
    /// Maps slide progress (0..1) to the lerp factor between the start and target positions.
    /// </summary>
    public AnimationCurve PanelTransitionCurve = new AnimationCurve();

    /// <summary>
    /// PowerUpSpeed is progress per second. PowerUpCurve gives the stamina card alpha, and that
    /// value also drives the text and glow alpha. PowerUpAlpha and PowerUpBGAlpha are the snapped
    /// values on first entry; PowerUpBGAlpha also caps the glow alpha during the animation.
    /// </summary>
    public float PowerUpSpeed;
    public float PowerUpAlpha;
    public float PowerUpBGAlpha;
    public AnimationCurve PowerUpCurve = new AnimationCurve();

    /// <summary>
    /// PowerDownAlpha is the floor for the text alpha in both animations and the final text alpha
    /// after a power down. PowerDownBGAlpha is the glow's floor and end value.
    /// </summary>
    public float PowerDownSpeed;
    public float PowerDownAlpha;
    public float PowerDownBGAlpha;
    public AnimationCurve PowerDownCurve = new AnimationCurve();

    /// <summary>
    /// Filled in InitScreen as Duel, Archive, Options; a left swipe moves to a lower index.
    /// </summary>
    private List<string> mPanelIDList;

    private StatsDataManager mStatsDataManager;
    private CharacterDataManager mCharacterDataManager;
    private GameModeDataManager mGameModeDataManager;

    /// <summary>
    /// Starts as the last saved mode, which may be null. Each UpdateGameModeDisplay lookup replaces
    /// it, and BeginGame reads its Stamina.
    /// </summary>
    private GameMode mCurrentGameMode;

    private GameObject mBackgroundGlow;

    private Text mTextPanelTitle;
    private Text mTextGameModeIntensity;
    private Text mTextGameModeRounds;
    private Text mTextGameModeEnergy;
    private Text mTextGameModeDesc;
    private Text mTextGameModeEstTime;
    private Text mTextButtonDuel;
    private Toggle mToggleStaminaCard;
    private Toggle mToggleWelderiaCredits;
    private Image mImageDuelFade;

    private Toggle mToggleMusic;
    private Toggle mToggleSFX;
    private Toggle mToggleHints;

    /// <summary>
    /// Empty string and -1 mean "nothing selected yet". The first selection of each plays no sound,
    /// and the display isn't updated until both are set.
    /// </summary>
    private string mCurrentTogglePanel = string.Empty;
    private string mCurrentGameModeID = string.Empty;
    private int mCurrentRounds = -1;

    private RectTransform mMainPanelTranform;
    /// <summary>
    /// True for the whole of DoPanelTransition; while set, HandleScreenEvent ignores swipe, back
    /// and leave events.
    /// </summary>
    private bool mPanelAnimating;
    /// <summary>
    /// True from InitScreen until the first DoPanelTransition finishes. While true, sounds are
    /// skipped and the power animations snap to their end state.
    /// </summary>
    private bool mScreenFirstTimeEnter;

    private Button mButtonBegin;
    private Button mButtonHelp;

    private Text mTextArchiveGamesPlayed;
    private Text mTextArchiveRoundsPlayed;
    private Text mTextArchiveTimePlayed;
    private Text mTextArchiveTotalMatches;
    private Text mTextArchiveFavouriteChar;
    private Image mImageArchiveFavouriteChar;

    private StaminaMeter mStaminaMeter;
    private StaminaRefill mStaminaRefillOverlay;
    private LeaveGame mLeaveGameOverlay;

    /// <summary>
    /// Tracks whether the powered-up look is currently shown. It stops the power-up animation from
    /// replaying when switching between two affordable modes, and the power-down animation from
    /// replaying when already down.
    /// </summary>
    private bool mPowerChangeActive;
    /// <summary>
    /// Set from HelpPanel events; while true, swipes and back presses are ignored.
    /// </summary>
    private bool mHelpPanelActive;

    /// <summary>
    /// Must run before PostStart, which uses these cached references. Every path looked up here
    /// must exist in the scene, or the chained GetComponent call throws.
    /// </summary>
    protected override void InitScreen()
    {
        mStatsDataManager = StatsDataManager.GetInstance();
        mCharacterDataManager = CharacterDataManager.GetInstance();
        mGameModeDataManager = GameModeDataManager.GetInstance();
        // Clears any previously active mode before the saved ID is read back.
        mGameModeDataManager.ResetActiveGameMode();

        // GetGameMode may yield null for an unknown or empty ID; InitDefaultDuelState handles that
        // by falling back to Easy / 1 round.
        string gameModeId = GAMEDATA.GETSTRING(DATA.ID_LAST_GAME_MODE_ID);
        mCurrentGameMode = mGameModeDataManager.GetGameMode(gameModeId);

        mTextPanelTitle = GameObject.Find(GameObjectID.TEXT_PANEL_TITLE).GetComponent<Text>();
        mTextArchiveGamesPlayed = GameObject.Find(GameObjectID.TEXT_ARCHIVE_GAMES_PLAYED).GetComponent<Text>();
        mTextArchiveRoundsPlayed = GameObject.Find(GameObjectID.TEXT_ARCHIVE_ROUNDS_PLAYED).GetComponent<Text>();
        mTextArchiveTimePlayed = GameObject.Find(GameObjectID.TEXT_ARCHIVE_TIME_PLAYED).GetComponent<Text>();
        mTextArchiveTotalMatches = GameObject.Find(GameObjectID.TEXT_ARCHIVE_TOTAL_MATCHES).GetComponent<Text>();
        mTextArchiveFavouriteChar = GameObject.Find(GameObjectID.TEXT_ARCHIVE_FAVOURITE_CHAR).GetComponent<Text>();
        mImageArchiveFavouriteChar = GameObject.Find(GameObjectID.IMAGE_ARCHIVE_FAVOURITE_CHAR).GetComponent<Image>();

        mToggleMusic = GameObject.Find(GameObjectID.TOGGLE_MUSIC).GetComponent<Toggle>();
        mToggleSFX = GameObject.Find(GameObjectID.TOGGLE_SFX).GetComponent<Toggle>();
        mToggleHints = GameObject.Find(GameObjectID.TOGGLE_HINTS).GetComponent<Toggle>();
        mMainPanelTranform = GameObject.Find(GameObjectID.PANEL_MAIN).GetComponent<RectTransform>();
        mTextGameModeIntensity = GameObject.Find(GameObjectID.TEXT_GAME_MODE_INTENSITY).GetComponent<Text>();
        mTextGameModeRounds = GameObject.Find(GameObjectID.TEXT_GAME_MODE_ROUNDS).GetComponent<Text>();
        mTextGameModeDesc = GameObject.Find(GameObjectID.TEXT_GAME_MODE_DESC).GetComponent<Text>();
        mTextGameModeEnergy = GameObject.Find(GameObjectID.TEXT_GAME_MODE_ENERGY).GetComponent<Text>();
        mTextGameModeEstTime = GameObject.Find(GameObjectID.TEXT_GAME_MODE_EST_TIME).GetComponent<Text>();
        mButtonBegin = GameObject.Find(GameObjectID.BUTTON_BEGIN).GetComponent<Button>();
        mButtonHelp = GameObject.Find(GameObjectID.BUTTON_HELP).GetComponent<Button>();
        mTextButtonDuel = GameObject.Find(GameObjectID.TEXT_BUTTON_DUEL).GetComponent<Text>();
        mToggleStaminaCard = GameObject.Find(GameObjectID.TOGGLE_STAMINA_CARD).GetComponent<Toggle>();
        mImageDuelFade = GameObject.Find(GameObjectID.IMAGE_FADE).GetComponent<Image>();
        mToggleWelderiaCredits = GameObject.Find(GameObjectID.TOGGLE_WELDERIA_CREDITS).GetComponent<Toggle>();

        mPanelIDList = new List<string>();
        mPanelIDList.Add(ControlID.TOGGLE_DUEL);
        mPanelIDList.Add(ControlID.TOGGLE_ARCHIVE);
        mPanelIDList.Add(ControlID.TOGGLE_OPTIONS);

        mStaminaMeter = GameObject.Find(GameObjectID.STAMINA_METER).GetComponent<StaminaMeter>();

        GameObject canvasObj = GameObject.Find(GameObjectID.CANVAS_MAIN);

        // Transform.FindChild also finds inactive children, which GameObject.Find does not return,
        // so the overlays are located through the canvas.
        GameObject staminaRefillPanel = canvasObj.transform.FindChild(GameObjectID.PANEL_STAMINA_REFILL).gameObject;
        mStaminaRefillOverlay = staminaRefillPanel.GetComponent<StaminaRefill>();
        mStaminaRefillOverlay.SetScreen(this);
        mStaminaRefillOverlay.SetStaminaMeter(mStaminaMeter);

        GameObject leaveGamePanel = canvasObj.transform.FindChild(GameObjectID.PANEL_LEAVE_GAME).gameObject;
        mLeaveGameOverlay = leaveGamePanel.GetComponent<LeaveGame>();
        mLeaveGameOverlay.SetScreen(this);

        // Power-change state starts as "not powered up", so the first real selection after entry
        // animates a power up when affordable.
        mScreenFirstTimeEnter = true;
        mPowerChangeActive = false;
        mHelpPanelActive = false;

        mBackgroundGlow = GameObject.Find(GameObjectID.BACKGROUND_GLOW);
    }

    protected override void PreStart()
    {

    }

    /// <summary>
    /// Duel defaults are set first so the stamina meter is set up before the archive and options
    /// states. InitDefaultOptionsState calls ToggleOptionDisplay while mScreenFirstTimeEnter is
    /// still true, so no credits sound plays.
    /// </summary>
    protected override void PostStart()
    {
        InitDefaultDuelState();
        InitDefaultArchiveState();
        InitDefaultOptionsState();

        GameObject.Find(GameObjectID.SCREEN_SWIPE).GetComponent<ScreenSwipe>().SetScreen(this);

        GameObject.Find(GameObjectID.TOGGLE_DUEL).GetComponent<Toggle>().isOn = true;
        // DoPanelTransition only changes the title when the panel actually moves, so the title for
        // the starting duel panel is set here.
        mTextPanelTitle.text = LOCO.TEXT(LOC.ID_GAME_MODE_HEADER_BATTLE);

        // The enter animation runs as a coroutine; input is enabled only after it completes,
        // inside DoEnterScreen.
        StartCoroutine(DoEnterScreen());

        MELODY.PLAYMUSIC(AUDIO.SCR_INTRO);
    }

    public void StartTransitionIn()
    {
        SCREEN_TRANSITION.TRANS_IN(this);
    }

    /// <summary>
    /// The sound plays only when a previous intensity exists and the new one differs, so the
    /// initial default selection is silent. For example, going from "Easy" to "Hard" plays
    /// SFX_BUTTON_LEVEL3, and an unknown ID plays SFX_BUTTON_CLICK1. Picking the same ID again does
    /// nothing at all.
    /// </summary>
    public void ToggleGameMode(string gameModeID)
    {
        if (string.Empty != mCurrentGameModeID && gameModeID != mCurrentGameModeID)
        {
            string sfxID = (GameModeSelection.IntensityLevel.EASY == gameModeID) ? AUDIO.SFX_BUTTON_LEVEL1 :
                (GameModeSelection.IntensityLevel.MEDIUM == gameModeID) ? AUDIO.SFX_BUTTON_LEVEL2 :
                (GameModeSelection.IntensityLevel.HARD == gameModeID) ? AUDIO.SFX_BUTTON_LEVEL3 : AUDIO.SFX_BUTTON_CLICK1;

            MELODY.PLAYSFXONESHOT(sfxID);
        }

        if (gameModeID != mCurrentGameModeID)
        {
            mCurrentGameModeID = gameModeID;
            // Rebuilds the mode ID from the new intensity and the current round count.
            UpdateGameModeDisplay();
        }
    }

    /// <summary>
    /// Same pattern as ToggleGameMode. 1, 3 and 5 rounds map to LEVEL1, LEVEL2 and LEVEL3, and any
    /// other count plays SFX_BUTTON_CLICK2. Re-selecting the current count is ignored.
    /// </summary>
    public void ToggleRounds(int rounds)
    {
        if (-1 != mCurrentRounds && rounds != mCurrentRounds)
        {
            string sfxID = (1 == rounds) ? AUDIO.SFX_BUTTON_LEVEL1 : (3 == rounds) ? AUDIO.SFX_BUTTON_LEVEL2 :
                (5 == rounds) ? AUDIO.SFX_BUTTON_LEVEL3 : AUDIO.SFX_BUTTON_CLICK2;

            MELODY.PLAYSFXONESHOT(sfxID);
        }

        if (rounds != mCurrentRounds)
        {
            mCurrentRounds = rounds;
            UpdateGameModeDisplay();
        }
    }

    public void ToggleArchiveStat(int indexChange)
    {
    }

    /// <summary>
    /// The toggle handlers run as coroutines because each waits 0.25 seconds around its
    /// confirmation sound.
    /// </summary>
    public void ToggleMusic()
    {
        StartCoroutine(DoToggleMusic());
    }

    public void ToggleSFX()
    {
        StartCoroutine(DoToggleSFX());
    }

    public void ToggleHints()
    {
        StartCoroutine(DoToggleHints());
    }

    /// <summary>
    /// The toggle on shows the credits text and the toggle off shows the Welderia text, so exactly
    /// one of the two is active. The sound is skipped during the first entry, when
    /// InitDefaultOptionsState calls this.
    /// </summary>
    public void ToggleOptionDisplay()
    {
        if (false == mScreenFirstTimeEnter)
        {
            MELODY.PLAYSFXONESHOT(AUDIO.SFX_TOGGLE_CREDITS);
        }

        bool isCredits = mToggleWelderiaCredits.isOn;
        bool isWelderia = !(mToggleWelderiaCredits.isOn);

        GameObject panelObj = GameObject.Find(GameObjectID.PANEL_OPTIONS);

        GameObject textCredits = panelObj.transform.FindChild(GameObjectID.TEXT_INFO_CREDITS).gameObject;
        GameObject textWelderia = panelObj.transform.FindChild(GameObjectID.TEXT_INFO_WELDERIA).gameObject;

        textCredits.SetActive(isCredits);
        textWelderia.SetActive(isWelderia);
    }

    /// <summary>
    /// The toggles are made non-interactive inside the coroutine for the length of the slide.
    /// </summary>
    public void TogglePanel(string controlID)
    {
        StartCoroutine(DoPanelTransition(controlID));
    }

    /// <summary>
    /// Opens a fixed store page through Application.OpenURL, outside the game.
    /// </summary>
    public void GoWelderiaApps()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Game+Developer");
    }

    /// <summary>
    /// Compares the selected mode's stamina cost with the meter; an equal amount is enough. For
    /// example, a cost of 3 with 2 stamina disables the begin button and opens the refill overlay.
    /// The button is re-enabled by UpdateGameModeDisplay, for example after the overlay's
    /// REFRESH_SCREEN event. Otherwise the out-transition starts, and its TRANSITION_OUT event
    /// leads to AdvanceToCharacterSelect.
    /// </summary>
    public void BeginGame()
    {
        if (mCurrentGameMode.Stamina > mStaminaMeter.GetStamina())
        {
            mButtonBegin.enabled = false;

            MELODY.PLAYSFXONESHOT(AUDIO.SFX_BUTTON_RECHARGE);
            mStaminaRefillOverlay.ShowOverlay();
        }
        else
        {
            MELODY.PLAYSFXONESHOT(AUDIO.SFX_BUTTON_ADVANCE);
            SCREEN_TRANSITION.TRANS_OUT(this);
        }
    }

    /// <summary>
    /// Transition, refill and help-panel events are always handled. Swipe, back and leave events
    /// are handled only while no screen transition or panel slide is running, the refill overlay
    /// isn't busy and no help panel is open.
    /// </summary>
    public override void HandleScreenEvent(string eventID, string eventValue)
    {
        if (SCREEN_TRANSITION.TRANSITION_OUT == eventID)
        {
            AdvanceToCharacterSelect();
        }
        else if (StaminaRefill.EventID.REFRESH_SCREEN == eventID)
        {
            UpdateGameModeDisplay();
        }
        else if (HelpPanel.PANEL_ACTIVE == eventID)
        {
            mHelpPanelActive = HelpPanel.PANEL_STATE_ACTIVE == eventValue;

            // The help button hidden by ShowHelpPanel or CheckFirstTimeUser comes back once the
            // help panel reports it is inactive.
            if (false == mHelpPanelActive)
            {
                mButtonHelp.gameObject.SetActive(true);
            }
        }
        else if (false == SCREEN_TRANSITION.IS_ENABLED() && false == mPanelAnimating && false == mStaminaRefillOverlay.IsBusy() && false == mHelpPanelActive)
        {
            if (ScreenSwipe.EventID.SWIPE_LEFT == eventID || ScreenSwipe.EventID.SWIPE_RIGHT == eventID)
            {
                HandleScreenSwipe(eventID);
            }
            else if (Screen.EventID.BACK == eventID)
            {
                HandleToggleLeaveOverlay();
            }
            else if (LeaveGame.EventID.LEAVE_GAME == eventID)
            {
                HandleLeaveGame();
            }
        }
    }

    /// <summary>
    /// Hides the help button while the panel is shown; the panel's PANEL_ACTIVE event with an
    /// inactive state brings the button back.
    /// </summary>
    public void ShowHelpPanel()
    {
        mButtonHelp.gameObject.SetActive(false);

        GameObject gamePanel = GOBBER.GET("Panel_GameModes").gameObject;
        gamePanel.GetComponent<HelpPanel>().ShowPanel(this);
    }

    protected override void HandleControlEvent(string controlID, string eventID, string eventValue)
    {
        
    }

    /// <summary>
    /// First-time players get the first-time help panel, and the help button stays hidden until
    /// that panel closes. Returning players see the help button straight away.
    /// </summary>
    private void CheckFirstTimeUser()
    {
        if (GAMEDATA.GETBOOL(DATA.ID_FIRST_TIME_PLAYER))
        {
            GameObject firstTimePanel = GOBBER.GET("Panel_FirstTime").gameObject;
            firstTimePanel.GetComponent<HelpPanel>().ShowPanel(this);
        }
        else
        {
            mButtonHelp.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Turns on the intensity and rounds toggles matching the saved mode. A saved ID such as
    /// "Medium-3" becomes "Toggle_Intensity_Medium" and "Toggle_Rounds_3". The defaults, Easy and 1
    /// round, are kept if the mode is null, the ID doesn't split into exactly two tokens (e.g.
    /// "Easy-1-x"), or either toggle isn't found by name.
    /// </summary>
    private void InitDefaultDuelState()
    {
        // The stamina meter is set up before any stamina comparison in UpdateGameModeDisplay.
        mStaminaMeter.SetupStamina();

        mTextButtonDuel.text = LOCO.TEXT(LOC.ID_BUTTON_START);
        mToggleStaminaCard.isOn = true;
        // Starts hidden; UpdateGameModeDisplay shows it only when stamina is exactly zero.
        mImageDuelFade.gameObject.SetActive(false);

        string intensityTogglePath = GameObjectID.TOGGLE_INTENSITY_DEFAULT;
        string roundsTogglePath = GameObjectID.TOGGLE_ROUNDS_DEFAULT;

        if (null != mCurrentGameMode)
        {
            // Current game mode is saved as Easy-1 or Medium-3 etc
            string[] gameModeNameTokens = mCurrentGameMode.ID.Split('-');

            if (2 == gameModeNameTokens.Length)
            {
                string tempIntensity = string.Format("Toggle_Intensity_{0}", gameModeNameTokens[0]);
                string tempRounds = string.Format("Toggle_Rounds_{0}", gameModeNameTokens[1]);

                GameObject intensitySearch = GameObject.Find(tempIntensity);
                GameObject roundsSearch = GameObject.Find(tempRounds);

                // Both toggles must exist before either replaces its default, so intensity and
                // rounds never come from different sources.
                if (null != intensitySearch && null != roundsSearch)
                {
                    intensityTogglePath = tempIntensity;
                    roundsTogglePath = tempRounds;
                }
            }
        }

        GameObject.Find(intensityTogglePath).GetComponent<Toggle>().isOn = true;
        GameObject.Find(roundsTogglePath).GetComponent<Toggle>().isOn = true;
    }

    private void InitDefaultArchiveState()
    {
        UpdateStatDisplay();
    }

    /// <summary>
    /// Reflects the current audio and hint settings in the toggles, then shows the Welderia text by
    /// turning the credits toggle off.
    /// </summary>
    private void InitDefaultOptionsState()
    {
        mToggleMusic.isOn = MELODY.ISMUSICENABLED();
        mToggleSFX.isOn = MELODY.ISSFXENABLED();
        mToggleHints.isOn = GAMEDATA.GETBOOL(DATA.ID_SETTING_HINTS);

        mToggleWelderiaCredits.isOn = false;

        ToggleOptionDisplay();
    }

    /// <summary>
    /// Does nothing until both an intensity and a round count are chosen. It builds the lookup ID,
    /// such as "Hard-5". A failed lookup leaves mCurrentGameMode null and the texts unchanged.
    /// </summary>
    private void UpdateGameModeDisplay()
    {
        if (string.Empty != mCurrentGameModeID && -1 < mCurrentRounds)
        {
            string searchID = string.Format("{0}-{1}", mCurrentGameModeID, mCurrentRounds);
            mCurrentGameMode = mGameModeDataManager.GetGameMode(searchID);

            if (null != mCurrentGameMode)
            {
                mTextGameModeDesc.text = LOCO.TEXT(mCurrentGameMode.ModeDescriptionID);

                int averageSeconds = mStatsDataManager.GetAverageTimePlayed(searchID);
                string estimatedTimeStr = string.Empty;

                // The estimate uses the average play time for this exact mode ID. For example, 125
                // seconds becomes "2:05"; zero or less shows the localized "not available" text.
                if (0 < averageSeconds)
                {
                    TimeSpan averageSpan = new TimeSpan(0, 0, averageSeconds);
                    estimatedTimeStr = string.Format("{0}:{1:00}", averageSpan.Minutes, averageSpan.Seconds);
                }
                else
                {
                    estimatedTimeStr = LOCO.TEXT(LOC.ID_GAME_MODE_EST_TIME_NA);
                }

                mTextGameModeEstTime.text = LOCO.TEXT(LOC.ID_GAME_MODE_ESTIMATED_TIME, estimatedTimeStr);

                // Clears the previous mode's consumption preview; both power animations end by
                // applying the new mode's cost.
                mStaminaMeter.ResetConsumptionEffect();

                // Same threshold as BeginGame: the cost may equal the current stamina.
                if (mCurrentGameMode.Stamina <= mStaminaMeter.GetStamina())
                {
                    StartCoroutine(DoPowerUpAnimation());
                }
                else
                {
                    StartCoroutine(DoPowerDownAnimation());
                }

                mImageDuelFade.gameObject.SetActive(0 == mStaminaMeter.GetStamina());
                // Undoes the disable done by BeginGame when stamina was insufficient.
                mButtonBegin.enabled = true;
            }
        }
    }

    /// <summary>
    /// Every stat shows "-" until at least one game has been played.
    /// </summary>
    private void UpdateStatDisplay()
    {
        GameObject.Find(GameObjectID.TEXT_ARCHIVE_GAME_MODE).GetComponent<Text>().text = LOCO.TEXT(LOC.ID_GAME_TITLE);

        string gamesPlayedText = "-";
        string roundsPlayedText = "-";
        string timePlayedText = "-";
        string totalMatches = "-";
        string charName = "-";
        Sprite charImage = null;

        int totalGamesPlayed = mStatsDataManager.GetTotalGamesPlayed();

        if (0 < totalGamesPlayed)
        {
            gamesPlayedText = totalGamesPlayed.ToString();
            roundsPlayedText = mStatsDataManager.GetTotalRoundsPlayed().ToString();

            TimeSpan totalTimeSpan = new TimeSpan(0, 0, mStatsDataManager.GetTotalTimePlayedSeconds());
            // Total time is shown as hh:mm:ss from the TimeSpan components; for example, 3725
            // seconds gives "01:02:05".
            timePlayedText = string.Format("{0:00}:{1:00}:{2:00}", totalTimeSpan.Hours, totalTimeSpan.Minutes, totalTimeSpan.Seconds);

            totalMatches = mStatsDataManager.GetTotalMatches().ToString();

            Dictionary<string, int> gamesPlayedPerCharacter = new Dictionary<string, int>();
            mStatsDataManager.GetCharacterGamesPlayedStats(gamesPlayedPerCharacter);

            if (0 < gamesPlayedPerCharacter.Count)
            {
                string favouriteCharacterID = string.Empty;
                int mostGamesPlayed = 0;

                // Keeps the character with the strictly highest count, so in a tie the one met
                // first in the dictionary enumeration wins.
                foreach (string charID in gamesPlayedPerCharacter.Keys)
                {
                    int gamesPlayed = gamesPlayedPerCharacter[charID];

                    if (gamesPlayed > mostGamesPlayed)
                    {
                        mostGamesPlayed = gamesPlayed;
                        favouriteCharacterID = charID;
                    }
                }

                Character favChar = mCharacterDataManager.GetCharacter(favouriteCharacterID);

                if (null != favChar)
                {
                    charName = favChar.Name;
                    charImage = favChar.ImageNormal;
                }
            }
        }

        mTextArchiveGamesPlayed.text = LOCO.TEXT(LOC.ID_GAME_MODE_GAMES_PLAYED, gamesPlayedText);
        mTextArchiveRoundsPlayed.text = LOCO.TEXT(LOC.ID_GAME_MODE_ROUNDS_PLAYED, roundsPlayedText);
        mTextArchiveTimePlayed.text = LOCO.TEXT(LOC.ID_GAME_MODE_TIME_PLAYED, timePlayedText);
        mTextArchiveTotalMatches.text = LOCO.TEXT(LOC.ID_GAME_MODE_MATCHES, totalMatches);
        mTextArchiveFavouriteChar.text = LOCO.TEXT(LOC.ID_GAME_MODE_FAVOURITE_CHAR, charName);
        mImageArchiveFavouriteChar.sprite = charImage;
		// A null sprite would draw as a solid block, so the image is made fully transparent when
		// there is no favourite character.
		mImageArchiveFavouriteChar.color = (null != charImage) ? Color.white : Color.clear;
    }

    /// <summary>
    /// Locks the bottom toggles and sets mPanelAnimating for the whole run. An unrecognized control
    /// ID leaves the target x at 0 and the title ID empty. If the panel is already at the target,
    /// nothing moves or fades, and only the flags are reset.
    /// </summary>
    private IEnumerator DoPanelTransition(string controlID)
    {
        SetMainTogglesInteractive(false);
        mPanelAnimating = true;

        mCurrentTogglePanel = controlID;

        string panelTitleStringID = string.Empty;
        float newX = 0.0f;

        if (ControlID.TOGGLE_DUEL == controlID)
        {
            newX = PanelDuelX;
            panelTitleStringID = LOC.ID_GAME_MODE_HEADER_BATTLE;
        }
        else if (ControlID.TOGGLE_ARCHIVE == controlID)
        {
            newX = PanelArciveX;
            panelTitleStringID = LOC.ID_GAME_MODE_HEADER_STATS;
        }
        else if (ControlID.TOGGLE_OPTIONS == controlID)
        {
            newX = PanelOptionsX;
            panelTitleStringID = LOC.ID_GAME_MODE_HEADER_OPTIONS;
        }

        Vector2 anchorPos = mMainPanelTranform.anchoredPosition;
        Vector2 targetPos = new Vector2(newX, mMainPanelTranform.anchoredPosition.y);

        if (anchorPos != targetPos)
        {
            // The title fade-out runs in parallel with the slide; the new title fades in only
            // after the slide finishes.
            StartCoroutine(FadeOutPanelTitle());

            if (false == mScreenFirstTimeEnter)
            {
                MELODY.PLAYSFXONESHOT(AUDIO.SFX_PANEL_SWIPE);
            }

            float timerPct = 0.0f;

            while (timerPct < 1.0f)
            {
                // Progress is clamped to 1 so the last frame lands exactly on the target. For
                // example, a speed of 2 at 60 fps adds about 0.033 per frame, giving about 30
                // frames.
                timerPct = Mathf.Min(timerPct + (PanelTransitionSpeed * Time.deltaTime), 1.0f);
                float movementAmount = PanelTransitionCurve.Evaluate(timerPct);

                mMainPanelTranform.anchoredPosition = Vector3.Lerp(anchorPos, targetPos, movementAmount);

                yield return null;
            }

            mTextPanelTitle.text = LOCO.TEXT(panelTitleStringID);
            timerPct = 0.0f;

            while (timerPct < 1.0f)
            {
                timerPct = Mathf.Min(timerPct + (PanelTitleFadeSpeed * Time.deltaTime), 1.0f);
                mTextPanelTitle.color = Color.Lerp(Color.clear, Color.white, timerPct);

                yield return null;
            }
        }

        // The first completed panel transition ends the "first entry" period, which turns on
        // sounds and the power animations from then on.
        mScreenFirstTimeEnter = false;
        SetMainTogglesInteractive(true);
        mPanelAnimating = false;
    }

    private IEnumerator FadeOutPanelTitle()
    {
        float timerPct = 0.0f;

        while (timerPct < 1.0f)
        {
            timerPct = Mathf.Min(timerPct + (PanelTitleFadeSpeed * Time.deltaTime), 1.0f);
            mTextPanelTitle.color = Color.Lerp(Color.white, Color.clear, timerPct);

            yield return null;
        }
    }

    /// <summary>
    /// Makes the bottom toggles non-interactive so another panel can't be picked mid-slide.
    /// </summary>
    private void SetMainTogglesInteractive(bool isInteractive)
    {
        GameObject.Find(GameObjectID.TOGGLE_DUEL).GetComponent<Toggle>().interactable = isInteractive;
        GameObject.Find(GameObjectID.TOGGLE_ARCHIVE).GetComponent<Toggle>().interactable = isInteractive;
        GameObject.Find(GameObjectID.TOGGLE_OPTIONS).GetComponent<Toggle>().interactable = isInteractive;
    }

    /// <summary>
    /// Input stays off until the enter animation finishes. The notification registration runs once
    /// total games reach CHECK_NOTIFICATIONS_NUM_GAMES.
    /// </summary>
    private IEnumerator DoEnterScreen()
    {
        yield return StartCoroutine(DoPlayAnimation(AnimationID.ENTER_SCREEN));

        INPUT.ENABLE();

        CheckFirstTimeUser();

        int totalGamesPlayed = mStatsDataManager.GetTotalGamesPlayed();

        if (CommonDefines.CHECK_NOTIFICATIONS_NUM_GAMES <= totalGamesPlayed)
        {
            NotificationManager.GetInstance().Register();
        }
    }

    /// <summary>
    /// Disabling the Toggle component blocks further flips until the sequence ends. The toggle
    /// value is compared with the actual music state, so setting it to the current state, as
    /// InitDefaultOptionsState does, changes nothing. The value saved is the state reported by
    /// MELODY after the change.
    /// </summary>
    private IEnumerator DoToggleMusic()
    {
        mToggleMusic.enabled = false;
        bool isMusicEnabled = mToggleMusic.isOn;

        if (MELODY.ISMUSICENABLED() != isMusicEnabled)
        {
            // When turning music off, the confirmation sound plays and the wait happens before the
            // music is disabled.
            if (false == isMusicEnabled)
            {
                MELODY.PLAYSFXONESHOT(AUDIO.SFX_MUTE_SOUND_EFFECTS);

                yield return new WaitForSeconds(0.25f);
            }

            MELODY.ENABLEMUSIC(isMusicEnabled);

            if (isMusicEnabled)
            {
                MELODY.PLAYSFXONESHOT(AUDIO.SFX_MUTE_SOUND_EFFECTS);

                yield return new WaitForSeconds(0.25f);
            }

            GAMEDATA.SETBOOLSAVE(DATA.ID_SETTING_MUSIC, MELODY.ISMUSICENABLED());
        }

        mToggleMusic.enabled = true;
    }

    /// <summary>
    /// Same sequence as DoToggleMusic for sound effects. The one-shot plays before effects are
    /// disabled, or after they are enabled, so the confirmation is audible either way. The
    /// requested value is saved.
    /// </summary>
    private IEnumerator DoToggleSFX()
    {
        mToggleSFX.enabled = false;
        bool isSFXEnabled = mToggleSFX.isOn;

        if (MELODY.ISSFXENABLED() != isSFXEnabled)
        {
            if (false == isSFXEnabled)
            {
                MELODY.PLAYSFXONESHOT(AUDIO.SFX_MUTE_SOUND_EFFECTS);

                yield return new WaitForSeconds(0.25f);
            }

            MELODY.ENABLESFX(isSFXEnabled);

            if (isSFXEnabled)
            {
                MELODY.PLAYSFXONESHOT(AUDIO.SFX_MUTE_SOUND_EFFECTS);

                yield return new WaitForSeconds(0.25f);
            }

            GAMEDATA.SETBOOLSAVE(DATA.ID_SETTING_SFX, isSFXEnabled);
        }

        mToggleSFX.enabled = true;
    }

    /// <summary>
    /// Compares the toggle with the saved setting, plays the confirmation sound, waits, then saves.
    /// Nothing happens if the value already matches.
    /// </summary>
    private IEnumerator DoToggleHints()
    {
        mToggleHints.enabled = false;
        bool isHintsEnabled = mToggleHints.isOn;

        if (GAMEDATA.GETBOOL(DATA.ID_SETTING_HINTS) != isHintsEnabled)
        {
            MELODY.PLAYSFXONESHOT(AUDIO.SFX_MUTE_SOUND_EFFECTS);

            yield return new WaitForSeconds(0.25f);

            GAMEDATA.SETBOOLSAVE(DATA.ID_SETTING_HINTS, isHintsEnabled);
        }

        mToggleHints.enabled = true;
    }

    /// <summary>
    /// On first entry, it snaps straight to the powered-up look. Otherwise the game mode toggles
    /// are disabled during the change, and the animation plays only if the powered-up look isn't
    /// already shown. When switching between two affordable modes, only the label, the toggles and
    /// the meter's consumption preview are updated.
    /// </summary>
    private IEnumerator DoPowerUpAnimation()
    {
        SimpleAnim backgroundAnim = mBackgroundGlow.GetComponent<SimpleAnim>();

        if (false == mScreenFirstTimeEnter)
        {
            SetGameModeTogglesEnabled(false);
            mToggleStaminaCard.isOn = true;

            if (false == mPowerChangeActive)
            {
                CanvasGroup staminaCanvasGroup = GameObject.Find(GameObjectID.IMAGE_STAMINA_AVAILABLE).GetComponent<CanvasGroup>();
                staminaCanvasGroup.alpha = 0.0f;

                Color textColour = mTextButtonDuel.color;
                bool textChanged = false;

                MELODY.PLAYSFXONESHOT(AUDIO.SFX_POWER_UP);

                float timerPct = 0.0f;

                while (timerPct < 1.0f)
                {
                    timerPct = Mathf.Min(timerPct + (Time.deltaTime * PowerUpSpeed), 1.0f);

                    float alphaVal = PowerUpCurve.Evaluate(timerPct);
                    staminaCanvasGroup.alpha = alphaVal;
                    // |0.5 - t| / 0.5 fades the label out and back in: t = 0 gives 1, t = 0.25
                    // gives 0.5, t = 0.5 gives 0 and t = 1 gives 1. The text is swapped at the
                    // midpoint, while it is invisible.
                    mTextButtonDuel.color = Color.Lerp(Color.clear, textColour, Mathf.Abs(0.5f - timerPct) / 0.5f);

                    // The text alpha follows the curve but never drops below PowerDownAlpha, and
                    // the glow is kept between the two background alpha values.
                    float textAlphaVal = Mathf.Max(PowerDownAlpha, alphaVal);
                    AdjustTextAlpha(textAlphaVal);

                    mStaminaMeter.AdjustStaminaPct(alphaVal, mCurrentGameMode.Stamina);

                    float bgAlphaVal = Mathf.Clamp(alphaVal, PowerDownBGAlpha, PowerUpBGAlpha);
                    AdjustBGAlpha(bgAlphaVal);

                    if (false == textChanged && 0.5f <= timerPct)
                    {
                        mTextButtonDuel.text = LOCO.TEXT(LOC.ID_BUTTON_START);
                        textChanged = true;
                    }

                    yield return null;
                }

                backgroundAnim.Reset(true);
            }

            mTextButtonDuel.text = LOCO.TEXT(LOC.ID_BUTTON_START);
            SetGameModeTogglesEnabled(true);
        }
        else
        {
            AdjustTextAlpha(PowerUpAlpha);
            AdjustBGAlpha(PowerUpBGAlpha);
            backgroundAnim.Reset(true);

            mTextButtonDuel.text = LOCO.TEXT(LOC.ID_BUTTON_START);
            mToggleStaminaCard.isOn = true;
        }

        // Shows how much of the meter the selected mode would use; mPowerChangeActive then records
        // the powered-up state.
        mStaminaMeter.ApplyConsumptionEffect(mCurrentGameMode.Stamina);

        mPowerChangeActive = true;
    }

    /// <summary>
    /// Mirrors DoPowerUpAnimation. It animates only if the powered-up look is showing; otherwise it
    /// just sets the recharge label. The glow fades linearly from its current alpha to
    /// PowerDownBGAlpha. On every path it ends by forcing the text and glow to their power-down
    /// alphas.
    /// </summary>
    private IEnumerator DoPowerDownAnimation()
    {
        SimpleAnim backgroundAnim = mBackgroundGlow.GetComponent<SimpleAnim>();

        if (false == mScreenFirstTimeEnter)
        {
            SetGameModeTogglesEnabled(false);

            if (mPowerChangeActive)
            {
                // Run glow before running power down
                backgroundAnim.Reset(false);
                mToggleStaminaCard.isOn = true;

                CanvasGroup staminaCanvasGroup = GameObject.Find(GameObjectID.IMAGE_STAMINA_AVAILABLE).GetComponent<CanvasGroup>();
                staminaCanvasGroup.alpha = 1.0f;

                Color textColour = mTextButtonDuel.color;
                bool textChanged = false;
                // The current glow alpha is captured once so the lerp starts from wherever the
                // glow animation left it.
                float bgSourceAlpha = mBackgroundGlow.GetComponent<SpriteRenderer>().color.a;

                MELODY.PLAYSFXONESHOT(AUDIO.SFX_POWER_DOWN);

                float timerPct = 0.0f;

                while (timerPct < 1.0f)
                {
                    timerPct = Mathf.Min(timerPct + (Time.deltaTime * PowerDownSpeed), 1.0f);

                    float alphaVal = PowerDownCurve.Evaluate(timerPct);
                    staminaCanvasGroup.alpha = alphaVal;
                    mTextButtonDuel.color = Color.Lerp(Color.clear, textColour, Mathf.Abs(0.5f - timerPct) / 0.5f);

                    float textAlphaVal = Mathf.Max(PowerDownAlpha, alphaVal);
                    AdjustTextAlpha(textAlphaVal);

                    // Scales the meter against the stamina it currently reports as required,
                    // rather than against the new mode's cost.
                    mStaminaMeter.AdjustStaminaPct(alphaVal, mStaminaMeter.GetStaminaRequired());

                    float bgAlphaVal = Mathf.Lerp(bgSourceAlpha, PowerDownBGAlpha, timerPct);
                    AdjustBGAlpha(bgAlphaVal);

                    if (false == textChanged && 0.5f <= timerPct)
                    {
                        mTextButtonDuel.text = LOCO.TEXT(LOC.ID_BUTTON_RECHARGE);
                        textChanged = true;
                    }

                    yield return null;
                }
            }

            mTextButtonDuel.text = LOCO.TEXT(LOC.ID_BUTTON_RECHARGE);
            SetGameModeTogglesEnabled(true);
        }
        else
        {
            backgroundAnim.Reset(false);

            mTextButtonDuel.text = LOCO.TEXT(LOC.ID_BUTTON_RECHARGE);
            // On first entry the stamina card toggle is turned off, whereas the animated path
            // leaves it on.
            mToggleStaminaCard.isOn = false;
        }

        mStaminaMeter.ApplyConsumptionEffect(mCurrentGameMode.Stamina);

        AdjustTextAlpha(PowerDownAlpha);
        AdjustBGAlpha(PowerDownBGAlpha);

        mPowerChangeActive = false;
    }

    /// <summary>
    /// Changes only the alpha of each text and keeps its RGB. It covers four fixed labels and every
    /// Text under the intensity and rounds toggle groups that GetComponentsInChildren returns.
    /// </summary>
    private void AdjustTextAlpha(float alphaVal)
    {
        List<Text> listTextsToColour = new List<Text>();

        listTextsToColour.Add(mTextGameModeIntensity);
        listTextsToColour.Add(mTextGameModeRounds);
        listTextsToColour.Add(mTextGameModeEnergy);
        listTextsToColour.Add(mTextGameModeDesc);

        Text[] tmp = GameObject.Find(GameObjectID.TOGGLE_INTENSITY).GetComponentsInChildren<Text>();

        listTextsToColour.AddRange(tmp);

        tmp = GameObject.Find(GameObjectID.TOGGLE_ROUNDS).GetComponentsInChildren<Text>();

        listTextsToColour.AddRange(tmp);

        foreach (Text textComp in listTextsToColour)
        {
            Color fadeCol = textComp.color;
            fadeCol.a = alphaVal;
            textComp.color = fadeCol;
        }
    }

    /// <summary>
    /// Changes only the alpha of the glow sprite and keeps its color.
    /// </summary>
    private void AdjustBGAlpha(float alphaVal)
    {
        Color bgcol = mBackgroundGlow.GetComponent<SpriteRenderer>().color;
        bgcol.a = alphaVal;
        mBackgroundGlow.GetComponent<SpriteRenderer>().color = bgcol;
    }

    /// <summary>
    /// Switches the Toggle components themselves on or off, so taps on intensity or rounds are
    /// ignored while a power animation runs.
    /// </summary>
    private void SetGameModeTogglesEnabled(bool enabled)
    {
        Toggle[] intensityToggles = GameObject.Find(GameObjectID.TOGGLE_INTENSITY).GetComponentsInChildren<Toggle>();

        foreach (Toggle toggle in intensityToggles)
        {
            toggle.enabled = enabled;
        }

        Toggle[] roundsToggles = GameObject.Find(GameObjectID.TOGGLE_ROUNDS).GetComponentsInChildren<Toggle>();

        foreach (Toggle toggle in roundsToggles)
        {
            toggle.enabled = enabled;
        }
    }

    /// <summary>
    /// Rebuilds the same ID used for the lookup. For example, "Medium-3" is stored as the selected
    /// mode, and 3 is saved under ID_GAME_WINS before the scene loads.
    /// </summary>
    private void AdvanceToCharacterSelect()
    {
        string gameModeID = string.Format("{0}-{1}", mCurrentGameModeID, mCurrentRounds);

        mGameModeDataManager.SetGameMode(gameModeID);
        GAMEDATA.SETINT(DATA.ID_GAME_WINS, mCurrentRounds);

        SceneManager.LoadScene(SCENE._04_CHARACTER_SELECT);
    }

    /// <summary>
    /// A left swipe moves to the previous panel and a right swipe to the next, with no wrap at
    /// either end. If the current panel isn't in the list (IndexOf returns -1), a left swipe does
    /// nothing and a right swipe picks Duel at index 0. The move is made by turning the matching
    /// bottom toggle on.
    /// </summary>
    private void HandleScreenSwipe(string eventID)
    {
        string newToggle = string.Empty;
        int currIndex = mPanelIDList.IndexOf(mCurrentTogglePanel);

        if (ScreenSwipe.EventID.SWIPE_LEFT == eventID)
        {
            if (currIndex > 0)
            {
                newToggle = mPanelIDList[currIndex - 1];
            }
        }
        else if (ScreenSwipe.EventID.SWIPE_RIGHT == eventID)
        {
            if (currIndex + 1 < mPanelIDList.Count)
            {
                newToggle = mPanelIDList[currIndex + 1];
            }
        }

        if (string.Empty != newToggle)
        {
            string gameObjectName = string.Empty;

            if (ControlID.TOGGLE_DUEL == newToggle)
            {
                gameObjectName = GameObjectID.TOGGLE_DUEL;
            }
            else if (ControlID.TOGGLE_ARCHIVE == newToggle)
            {
                gameObjectName = GameObjectID.TOGGLE_ARCHIVE;
            }
            else if (ControlID.TOGGLE_OPTIONS == newToggle)
            {
                gameObjectName = GameObjectID.TOGGLE_OPTIONS;
            }

            if (string.Empty != gameObjectName)
            {
                GameObject.Find(gameObjectName).GetComponent<Toggle>().isOn = true;
            }
            else
            {
                DEBUG.ASSERT(false, "Could not find gameobject for control ID {0}", newToggle);
            }
        }
    }

    /// <summary>
    /// The back event alternates the leave overlay: it hides it when busy and shows it otherwise.
    /// </summary>
    private void HandleToggleLeaveOverlay()
    {
        if (mLeaveGameOverlay.IsBusy())
        {
            mLeaveGameOverlay.HideOverlay();
        }
        else
        {
            mLeaveGameOverlay.ShowOverlay();
        }
    }

    /// <summary>
    /// Asks Unity's current Android activity to call moveTaskToBack(true), which sends the app to
    /// the background instead of quitting. AndroidJavaClass only works in an Android player.
    /// </summary>
    private void HandleLeaveGame()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call<bool>("moveTaskToBack", true);
    }
}
