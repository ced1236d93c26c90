using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Pause settings panel. Its animation clips must call SetPanelState to end each animation, with
/// Showing after the show clip and Idle after the hide clip.
/// </summary>
public class GameSettingsPanel : MonoBehaviour
{
    // VARIABLES ==============================================================

    private Toggle mToggleMusic;
    private Toggle mToggleSFX;
    private GameObject mSettingsBase;
    private GameObject mSettingsQuitMenu;

    /// <summary>
    /// Needed by QuitGame and toggle notifications; set via SetScreen.
    /// </summary>
    private Screen mScreen = null; // Cheeky ref to the screen that owns this panel
    private bool mPanelActive = false;
    /// <summary>
    /// Stays false until EnableSounds, so toggles changed before then make no feedback sound.
    /// </summary>
    private bool mSoundsEnabled = false;

    /// <summary>
    /// Cycle is Idle, Animating, Showing, Animating, Idle; shows only start from Idle and hides
    /// only from Showing.
    /// </summary>
    private PanelState mPanelState = PanelState.State_Idle;
    private Animator mAnimator = null;

    // CLASS VARIABLES ==========================================================

    private class AnimationID
    {
        public static string SHOW_PANEL = "ShowPanel";
        public static string HIDE_PANEL = "HidePanel";
    }

    public class EventID
    {
        public static string TOGGLE_MUSIC = "Music";
        public static string TOGGLE_SFX = "SFX";
        /// <summary>
        /// Sent to the owning screen; the value is the scene to load.
        /// </summary>
        public static string PANEL_ADVANCE_SCREEN = "PANEL_ADVANCE_SCREEN";
        /// <summary>
        /// Tells the screen to refresh its toggles after a setting changes.
        /// </summary>
        public static string PANEL_UPDATE_TOGGLES = "PANEL_UPDATE_TOGGLES";
    }

    public enum PanelState
    {
        State_Idle = 0,
        State_Animating,
        State_Showing,
    }

    private class GameObjectID
    {
        public static string TOGGLE_MUSIC = "PanelData/Settings_Base/Toggle_Music";
        public static string TOGGLE_SFX = "PanelData/Settings_Base/Toggle_SFX";
        public static string PANEL_BASE = "PanelData/Settings_Base";
        public static string PANEL_QUIT = "PanelData/Settings_QuitMenu";
    }

    // CLASS METHODS ==========================================================
    private void Awake()
    {
        // These paths must match the prefab hierarchy, or Awake throws.
        mToggleMusic = transform.FindChild(GameObjectID.TOGGLE_MUSIC).GetComponent<Toggle>();
        mToggleSFX = transform.FindChild(GameObjectID.TOGGLE_SFX).GetComponent<Toggle>();
        mSettingsBase = transform.FindChild(GameObjectID.PANEL_BASE).gameObject;
        mSettingsQuitMenu = transform.FindChild(GameObjectID.PANEL_QUIT).gameObject;
        mAnimator = transform.GetComponent<Animator>();

        mPanelActive = false;
        mSoundsEnabled = false;
    }

    private void Start()
    {
        // Runs in Start, not Awake, so the audio settings are in place before the toggles read
        // them.
        UpdateToggles();
    }

    /*---------------------------------
     * SetScreen()
     * 
     * Stores the screen that invokes/owns the game settings panel
     * ---------------------------------*/
    public void SetScreen(Screen screen)
    {
        if (null != screen)
        {
            mScreen = screen;
        }
        else
        {
            DEBUG.ASSERT(false, "Game Settings Panel is null!");
        }
    }

    /*---------------------------------
     * SetPanelState()
     * 
     * Sets the current panel animation state
     * ---------------------------------*/
    public void SetPanelState(PanelState panelState)
    {
        mPanelState = panelState;
    }

    /*---------------------------------
     * IsActive()
     * 
     * Returns true if the panel is active (visible), false if not.
     * ---------------------------------*/
    public bool IsActive()
    {
        return mPanelActive;
    }

    /*---------------------------------
     * EnableSounds()
     * 
     * Enables sound effects whenever the panel adjusts which sounds to enable
     * ---------------------------------*/
    public void EnableSounds()
    {
        mSoundsEnabled = true;
    }

    /*---------------------------------
     * ToggleSetting()
     * 
     * Toggle a given settings parameter based on the specified toggle ID
     * ---------------------------------*/
    public void ToggleSetting(string settingID)
    {
        if (EventID.TOGGLE_MUSIC == settingID)
        {
            StartCoroutine(DoToggleMusic());
        }
        else if (EventID.TOGGLE_SFX == settingID)
        {
            StartCoroutine(DoToggleSFX());
        }
    }

    /*---------------------------------
     * ResumeGame()
     * 
     * Resumes the current game and hides the panel.
     * ---------------------------------*/
    public void ResumeGame()
    {
        MELODY.PLAYSFXONESHOT(AUDIO.SFX_BUTTON_BACK);
        StartCoroutine(DoHideSettings());
    }

    /*---------------------------------
     * ShowQuitGameConfirm()
     * 
     * Prompts the user to confirm that they want to quit the current game
     * ---------------------------------*/
    public void ShowQuitGameConfirm()
    {
        MELODY.PLAYSFXONESHOT(AUDIO.SFX_BUTTON_CLICK2);
        mSettingsBase.SetActive(false);
        mSettingsQuitMenu.SetActive(true);
    }

    /*---------------------------------
     * HideQuitGameConfirm()
     * 
     * Hides the quit game confirm prompt and returns the user to the settings
     * panel
     * ---------------------------------*/
    public void HideQuitGameConfirm()
    {
        MELODY.PLAYSFXONESHOT(AUDIO.SFX_BUTTON_BACK);
        mSettingsBase.SetActive(true);
        mSettingsQuitMenu.SetActive(false);
    }

    /*---------------------------------
     * QuitGame()
     * 
     * Quits the current game and returns the user to the main menu
     * ---------------------------------*/
    public void QuitGame()
    {
        MELODY.PLAYSFXONESHOT(AUDIO.SFX_BUTTON_CLICK2);
        AdManager.ResetBanners();
        // Throws if SetScreen was never called.
        mScreen.HandleScreenEvent(EventID.PANEL_ADVANCE_SCREEN, SCENE._03_GAME_MODE_SELECTION);
    }

    /*---------------------------------
     * IsReadyToDisplay()
     * 
     * Returns true if the settings panel is able to be displayed
     * ---------------------------------*/
    public bool IsReadyToDisplay()
    {
        return (PanelState.State_Idle == mPanelState);
    }

    /*---------------------------------
     * ResetPanelState()
     *
     * Resets the settings panel back to the base settings view, hiding the
     * quit game confirm prompt.
     * ---------------------------------*/
    public void ResetPanelState()
    {
        mSettingsBase.SetActive(true);
        mSettingsQuitMenu.SetActive(false);
    }

    /*---------------------------------
     * ShowSettings()
     * 
     * Shows the settings panel
     * ---------------------------------*/
    public void ShowSettings()
    {
        // This ADDREF is made even if DoShowSettings skips because the panel isn't idle; only a
        // completed hide calls DECREF.
        CANVAS.ADDREF();
        StartCoroutine(DoShowSettings());
    }

    /*---------------------------------
    * UpdateToggles()
    *
    * Updates the toggles to reflect that of the current audio settings
    * ---------------------------------*/
    public void UpdateToggles()
    {
        mToggleMusic.isOn = MELODY.ISMUSICENABLED();
        mToggleSFX.isOn = MELODY.ISSFXENABLED();
    }

    /*---------------------------------
     * DoShowSettings()
     * 
     * Plays the game settings show animation
     * ---------------------------------*/
    private IEnumerator DoShowSettings()
    {
        // Calls made while not idle do nothing.
        if (PanelState.State_Idle == mPanelState)
        {
            MELODY.PLAYSFXONESHOT(AUDIO.SFX_PANEL_ENTER);
            mAnimator.enabled = true;
            // Set before Play so the loop below waits until an animation event changes it.
            mPanelState = PanelState.State_Animating;

            // Play the animation
            mAnimator.Play(AnimationID.SHOW_PANEL);

            // Wait until we finish the animation
            while (PanelState.State_Animating == mPanelState)
            {
                yield return null;
            }
            // The animator is kept off between animations so it stays on its last frame.
            mAnimator.enabled = false;

            // Set the panel as active (visible)
            mPanelActive = true;
        }

        yield break;
    }

    /*---------------------------------
     * DoHideSettings()
     * 
     * Plays the game settings hide animation
     * ---------------------------------*/
    private IEnumerator DoHideSettings()
    {
        // Ignored unless the show animation has reported Showing.
        if (PanelState.State_Showing == mPanelState)
        {
            MELODY.PLAYSFXONESHOT(AUDIO.SFX_PANEL_EXIT);
            mAnimator.enabled = true;
            mPanelState = PanelState.State_Animating;

            // Play the animation
            mAnimator.Play(AnimationID.HIDE_PANEL);

            // Wait until we finish the animation
            while (PanelState.State_Animating == mPanelState)
            {
                yield return null;
            }
            mAnimator.enabled = false;

            // Pairs with the ADDREF in ShowSettings.
            CANVAS.DECREF();

            // Set the panel as inactive (hidden)
            mPanelActive = false;
        }

        yield break;
    }

    /*---------------------------------
     * DoToggleMusic()
     * 
     * Toggles the music setting based on the current state of the music toggle
     * ---------------------------------*/
    private IEnumerator DoToggleMusic()
    {
        // Disables the toggle during the delays so repeat taps can't start overlapping coroutines.
        mToggleMusic.enabled = false;
        // Muting: the click plays first while music is still on, then waits 0.25s.
        if (mSoundsEnabled && !mToggleMusic.isOn)
        {
            MELODY.PLAYSFXONESHOT(AUDIO.SFX_MUTE_SOUND_EFFECTS);
            yield return new WaitForSeconds(0.25f);
        }
        MELODY.ENABLEMUSIC(mToggleMusic.isOn);
        // Unmuting: the click plays after music is enabled. The toggle's isOn value has already
        // changed when this runs.
        if (mSoundsEnabled && mToggleMusic.isOn)
        {
            MELODY.PLAYSFXONESHOT(AUDIO.SFX_MUTE_SOUND_EFFECTS);
            yield return new WaitForSeconds(0.25f);
        }
        // Saves the state the audio system reports, not the toggle's value.
        GAMEDATA.SETBOOLSAVE(DATA.ID_SETTING_MUSIC, MELODY.ISMUSICENABLED());

        if (null != mScreen)
        {
            mScreen.HandleScreenEvent(EventID.PANEL_UPDATE_TOGGLES, string.Empty);
        }
        mToggleMusic.enabled = true;

        yield break;
    }

    /*---------------------------------
     * DoToggleSFX()
     * 
     * Toggles the SFX setting based on the current state of the SFX toggle
     * ---------------------------------*/
    private IEnumerator DoToggleSFX()
    {
        mToggleSFX.enabled = false;
        // Turning SFX off: the click plays before SFX are disabled so it can still be heard.
        if (mSoundsEnabled && !mToggleSFX.isOn)
        {
            MELODY.PLAYSFXONESHOT(AUDIO.SFX_MUTE_SOUND_EFFECTS);
            yield return new WaitForSeconds(0.25f);
        }
        MELODY.ENABLESFX(mToggleSFX.isOn);
        // Turning SFX on: the click plays after SFX are enabled, so it is heard.
        if (mSoundsEnabled && mToggleSFX.isOn)
        {
            MELODY.PLAYSFXONESHOT(AUDIO.SFX_MUTE_SOUND_EFFECTS);
            yield return new WaitForSeconds(0.25f);
        }
        GAMEDATA.SETBOOLSAVE(DATA.ID_SETTING_SFX, MELODY.ISSFXENABLED());

        if (null != mScreen)
        {
            mScreen.HandleScreenEvent(EventID.PANEL_UPDATE_TOGGLES, string.Empty);
        }
        mToggleSFX.enabled = true;

        yield break;
    }
}
