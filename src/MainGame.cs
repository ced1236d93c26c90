/*
 * Runs the match screen. PreStart finds the engine, both character panels and the help panels by
 * name, prepares each character panel with its character data ID and settings panel, then gives
 * the engine the screen and all the panels. PostStart starts the game coroutine and the transition
 * in. DoStartGame shows the help panels first when the hints setting is on, then starts the
 * engine's game loop. A request to leave, from the post-game or settings panels, stores the scene
 * ID and starts the transition out; the scene loads only once that transition ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// The screen of the match: sets up both players' panels and the game engine, starts the game loop,
/// and leaves for the scene that the post-game or settings panel asks for.
/// </summary>
public class MainGame : Screen
{
	/// <summary>
	/// Names and paths looked up with GameObject.Find; if an object is renamed, its lookup returns
	/// null and the GetComponent call after it throws.
	/// </summary>
	private class GameObjectID
	{
		public static string GAME_ENGINE = "GameEngine";
		public static string CHARACTER_PANEL_BOTTOM = "BottomCharacterGamePanel";
		public static string CHARACTER_PANEL_TOP = "TopCharacterGamePanel";
		public static string MODIFIER_PANEL_BOTTOM = "Canvas/BottomModifierPanel";
		public static string MODIFIER_PANEL_TOP = "Canvas/TopModifierPanel";
		public static string SETTINGS_PANEL_BOTTOM = "Canvas/BottomGameSettingsPanel";
		public static string SETTINGS_PANEL_TOP = "Canvas/TopGameSettingsPanel";
		public static string ROUND_START_PANELS = "Canvas/RoundStartPanels";
		public static string POST_GAME_PANELS = "Canvas/PostGamePanels";
		public static string HELP_CHECK_PANELS = "Canvas/HelpCheckPanels";
	}

	private GameEngine mGameEngine;
	private HelpCheckPanels mHelpCheckPanels;
	private CharacterGamePanel mBottomCharacterPanel;
	private CharacterGamePanel mTopCharacterPanel;
	/// <summary>
	/// The scene to load after the transition out; empty means no exit has been requested, and once
	/// set it is not cleared in this class.
	/// </summary>
	private string mNextSceneID = string.Empty;

	protected override void PreStart()
	{
		mGameEngine = GameObject.Find(GameObjectID.GAME_ENGINE).GetComponent<GameEngine>();
		mBottomCharacterPanel = GameObject.Find(GameObjectID.CHARACTER_PANEL_BOTTOM).GetComponent<CharacterGamePanel>();
		mTopCharacterPanel = GameObject.Find(GameObjectID.CHARACTER_PANEL_TOP).GetComponent<CharacterGamePanel>();
		mHelpCheckPanels = GameObject.Find(GameObjectID.HELP_CHECK_PANELS).GetComponent<HelpCheckPanels>();

		// Both panels must be set up before the engine reads their characters and settings
		PreparePanel(mBottomCharacterPanel, DATA.ID_BOTTOM_CHARACTER, GameObjectID.SETTINGS_PANEL_BOTTOM);
		PreparePanel(mTopCharacterPanel, DATA.ID_TOP_CHARACTER, GameObjectID.SETTINGS_PANEL_TOP);

		mGameEngine.SetScreen(this);
		mGameEngine.InitEngine(mBottomCharacterPanel, mTopCharacterPanel,
			GameObject.Find(GameObjectID.MODIFIER_PANEL_BOTTOM).GetComponent<ModifierPanel>(),
			GameObject.Find(GameObjectID.MODIFIER_PANEL_TOP).GetComponent<ModifierPanel>(),
			GameObject.Find(GameObjectID.ROUND_START_PANELS).GetComponent<RoundStartPanels>(),
			GameObject.Find(GameObjectID.POST_GAME_PANELS).GetComponent<PostGamePanels>(),
			mHelpCheckPanels);
	}

	protected override void PostStart()
	{
		StartCoroutine(DoStartGame());
		SCREEN_TRANSITION.TRANS_IN(this);
	}

	public override void HandleScreenEvent(string eventID, string eventValue)
	{
		if (SCREEN_TRANSITION.TRANSITION_OUT == eventID)
		{
			// A transition out with no requested scene loads nothing.
			if (string.Empty != mNextSceneID)
			{
				SceneManager.LoadScene(mNextSceneID);
			}
		}
		else if (GameEngine.EventID.POSTGAME_ADVANCE_SCREEN == eventID || GameSettingsPanel.EventID.PANEL_ADVANCE_SCREEN == eventID)
		{
			// The first requested scene wins
			if (string.Empty == mNextSceneID)
			{
				mNextSceneID = eventValue;
				SCREEN_TRANSITION.TRANS_OUT(this);
			}
		}
		else if (GameSettingsPanel.EventID.PANEL_UPDATE_TOGGLES == eventID)
		{
			// Any toggle update refreshes both players' panels, whichever settings panel sent it.
			mBottomCharacterPanel.UpdateSettingToggles();
			mTopCharacterPanel.UpdateSettingToggles();
		}
	}

	public override object GetScreenData(string dataType)
	{
		if (CharacterGamePanel.DataID.CHARACTERS_VALID == dataType)
		{
			// True only when the two panels' characters differ; both players on the same character
			// gives false.
			return (mBottomCharacterPanel.GetCharacter() != mTopCharacterPanel.GetCharacter());
		}
		return base.GetScreenData(dataType);
	}

	/// <summary>
	/// Control events are not handled at screen level.
	/// </summary>
	protected override void HandleControlEvent(string controlID, string eventID, string eventValue)
	{
	}

	private IEnumerator DoStartGame()
	{
		// The rules walkthrough comes before the match while hints are on
		if (GAMEDATA.GETBOOL(DATA.ID_SETTING_HINTS))
		{
			// The game loop waits until the help panels' coroutine has finished.
			yield return StartCoroutine(mHelpCheckPanels.ShowPanels());
		}
		mGameEngine.StartGameLoop();
	}

	private void PreparePanel(CharacterGamePanel characterPanel, string characterDataID, string settingsPanelID)
	{
		// PrepareControls is called last, after the screen, data ID and settings panel are set.
		characterPanel.SetScreen(this);
		characterPanel.SetCharacterDataID(characterDataID);
		characterPanel.SetGameSettingsPanel(GameObject.Find(settingsPanelID).GetComponent<GameSettingsPanel>());
		characterPanel.PrepareControls();
	}
}
