/*
 * Runs a two-player character selection screen. PreStart wires both player panels to this screen
 * and reads the stamina cost from the active game mode, and PostStart shows that cost on the meter
 * and starts the transition in. The panels report ready and back through HandleScreenEvent. Once
 * both have a character, both are locked and DoStartGame consumes the stamina, sends one pick
 * event per character and transitions out to the main game. mNextSceneID is set by
 * StartTransitionOut and read when the transition-out event arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class CharacterSelect : Screen 
{
	// Character Panels
	private CharacterPlayerPanel mBottomPlayerPanel;
	private CharacterPlayerPanel mTopPlayerPanel;

	private StaminaMeter mStaminaMeter;
	/// <summary>
	/// Stays 0 when no game mode is active, so the meter shows no cost and ConsumeStamina is asked
	/// for 0.
	/// </summary>
	private int mStaminaReq;

	/// <summary>
	/// Empty means no exit has started yet; StartTransitionOut fills it once, so later requests to
	/// leave are dropped.
	/// </summary>
	private string mNextSceneID = string.Empty;

	private class GameObjectID
	{
		public static string PLAYER_PANEL_BOTTOM = "Canvas/BottomCharacterPlayerPanel";
		public static string PLAYER_PANEL_TOP    = "Canvas/TopCharacterPlayerPanel";
		public static string STAMINA_METER = "StaminaMeter";
	}

	protected override void PreStart()
	{
		mBottomPlayerPanel = GameObject.Find (GameObjectID.PLAYER_PANEL_BOTTOM).GetComponent<CharacterPlayerPanel> ();
		mTopPlayerPanel = GameObject.Find (GameObjectID.PLAYER_PANEL_TOP).GetComponent<CharacterPlayerPanel> ();

		mBottomPlayerPanel.SetScreen (this);
		mBottomPlayerPanel.SetCharacterDataID (DATA.ID_BOTTOM_CHARACTER);
		mTopPlayerPanel.SetScreen (this);
		mTopPlayerPanel.SetCharacterDataID (DATA.ID_TOP_CHARACTER);

		mStaminaMeter = GameObject.Find (GameObjectID.STAMINA_METER).GetComponent<StaminaMeter> ();

		// set up the stamina requirements
		GameMode activeGameMode = GameModeDataManager.GetInstance().GetActiveGameMode();
		if (null != activeGameMode) 
		{
			mStaminaReq = activeGameMode.Stamina;
		}
	}

	protected override void PostStart ()
	{
		mStaminaMeter.SetupStamina ();
		// Reset first so the meter shows only this mode's requirement.
		mStaminaMeter.ResetConsumptionEffect ();
		mStaminaMeter.ApplyConsumptionEffect (mStaminaReq);

		SCREEN_TRANSITION.TRANS_IN (this);
		MELODY.PLAYMUSIC (AUDIO.SCR_CHAR_SELECT);
	}

	public override void HandleScreenEvent(string eventID, string eventValue)
	{
		if (SCREEN_TRANSITION.TRANSITION_IN == eventID) 
		{
		}
		else if (SCREEN_TRANSITION.TRANSITION_OUT == eventID) 
		{
			// A finished transition out with no chosen scene loads nothing.
			if (string.Empty != mNextSceneID) 
			{

				SceneManager.LoadScene(mNextSceneID);
			}
		}
		else if (CharacterPlayerPanel.EventID.PLAYER_READY == eventID) 
		{
			// A ready from one player alone does nothing; the game starts only once both panels
			// have a character.
			if (mBottomPlayerPanel.IsCharacterSelected () && mTopPlayerPanel.IsCharacterSelected ()) 
			{
				mBottomPlayerPanel.LockCharacter ();
				mTopPlayerPanel.LockCharacter ();
				
				StartCoroutine (DoStartGame ());
			}
		}
		else if (CharacterPlayerPanel.EventID.BACK == eventID) 
		{
			DoBackAction ();
		}
		else if (Screen.EventID.BACK == eventID) 
		{
			DoBackAction ();
		}
	}

	public override object GetScreenData(string dataType)
	{
		if (CharacterPlayerPanel.DataID.CHARACTERS_VALID == dataType) 
		{
			// The panels query this so the two players cannot start with the same character; it is
			// true when the two GetCharacter results differ.
			return (mBottomPlayerPanel.GetCharacter () != mTopPlayerPanel.GetCharacter ());
		}
		else 
		{
			return base.GetScreenData (dataType);
		}
	}

	protected override void HandleControlEvent(string controlID, string eventID, string eventValue)
	{
	}

	private IEnumerator DoStartGame()
	{
		// Yielding on the nested coroutine makes the pick events and scene change wait until the
		// stamina has been consumed.
		yield return StartCoroutine(mStaminaMeter.ConsumeStamina (mStaminaReq));

		CANARY.SEND (new CharacterPickEvent(mBottomPlayerPanel.GetCharacter().ID));
		CANARY.SEND (new CharacterPickEvent(mTopPlayerPanel.GetCharacter().ID));

		StartTransitionOut(SCENE._05_MAIN_GAME);
	}

	private void DoBackAction()
	{
		// Back is ignored while a screen transition is running, and once both players are ready
		// and the game is starting.
		if (!SCREEN_TRANSITION.IS_ENABLED() && !(mBottomPlayerPanel.IsCharacterSelected () && mTopPlayerPanel.IsCharacterSelected ())) 
		{
			MELODY.PLAYSFXONESHOT(AUDIO.SFX_BUTTON_BACK);
			StartTransitionOut(SCENE._03_GAME_MODE_SELECTION);
		}
	}

	private void StartTransitionOut(string nextSceneID)
	{
		// The first request wins: a back or a second ready arriving after the game has started
		// cannot change the destination.
		if (string.Empty == mNextSceneID) 
		{
			SCREEN_TRANSITION.TRANS_OUT (this);
			mNextSceneID = nextSceneID;
		}
	}
}
