/*
 * Drives one player's post-game choice between a rematch and exiting. SetupPanel caches the child
 * toggles, label and stamina meter. PrepareScreen then shows the options and meter only to the
 * winner, with the rematch label depending on whether stamina covers the game mode's cost. A
 * rematch press either spends that cost and sets State_Rematch, or opens the shared stamina refill
 * overlay and re-arms the toggles once it closes. The parent polls GetState to learn the outcome.
 */
using UnityEngine;
using UnityEngine.UI;

public class PostGamePanel : MonoBehaviour
{
	public enum PanelState
	{
		State_None,
		State_Rematch,
		State_Exit
	};

	private class GameObjectID
	{
		public static string TOGGLE_REMATCH = "Toggle_Rematch";
		public static string TOGGLE_EXIT = "Toggle_Exit";
		public static string TEXT_BUTTON_REMATCH = "Toggle_Rematch/Label";
		public static string STAMINA_METER = "StaminaMeter";
	}

	private Player mPlayer;

	private StaminaMeter mStaminaMeter;

	private Toggle mToggleRematch;
	private Toggle mToggleExit;
	private Text mTextRematch;

	private Text mTextResult;

	private StaminaRefill mStaminaRefill;

	private GameMode mGameMode;

	/// <summary>
	/// Starts as State_None and is set only by ToggleExit or, once stamina has been consumed, by
	/// DoToggleRematch.
	/// </summary>
	PanelState mState;
	
	public void SetupPanel(Player player, int numWins, Text textResult, StaminaRefill staminaRefill)
	{
		mPlayer = player;
		
		mTextResult = textResult;
		
		mStaminaMeter = transform.FindChild(GameObjectID.STAMINA_METER).GetComponent<StaminaMeter>();
		
		mStaminaRefill = staminaRefill;

		mToggleRematch = transform.FindChild(GameObjectID.TOGGLE_REMATCH).GetComponent<Toggle>();
		mToggleRematch.isOn = false;
		
		mToggleExit = transform.FindChild(GameObjectID.TOGGLE_EXIT).GetComponent<Toggle>();
		mToggleExit.isOn = false;

		mTextRematch = transform.FindChild(GameObjectID.TEXT_BUTTON_REMATCH).GetComponent<Text>();

		mGameMode = GameModeDataManager.GetInstance().GetActiveGameMode();
	}
	
	public void PrepareScreen(Player winningPlayer)
	{
		mStaminaMeter.SetupStamina();
		mStaminaMeter.ResetConsumptionEffect();

		// The loser's panel hides both toggles and the meter, so only the winner's panel can
		// change its state.
		if(winningPlayer == mPlayer)
		{
			mTextResult.text = LOCO.TEXT(LOC.ID_GAME_RESULT_WINNER);
			mToggleRematch.gameObject.SetActive(true);
			mToggleRematch.interactable = true;
			mToggleExit.gameObject.SetActive(true);
			mToggleExit.interactable = true;

			mStaminaRefill.SetStaminaMeter(mStaminaMeter);
			mStaminaMeter.gameObject.SetActive(true);

			PrepareRematchOption();
		}
		else
		{
			mTextResult.text = LOCO.TEXT(LOC.ID_GAME_RESULT_LOSER);
			mToggleRematch.gameObject.SetActive(false);
			
			mToggleExit.gameObject.SetActive(false);
			
			mStaminaMeter.gameObject.SetActive(false);
		}
	}

	public PanelState GetState()
	{
		return mState;
	}
	
	public void ToggleRematch()
	{
		if(mToggleRematch.isOn)
		{
			// Both toggles are locked at once so a second press cannot start another rematch or
			// exit while this one is handled.
			mToggleRematch.interactable = false;
			mToggleExit.interactable = false;

			// A cost equal to the current stamina is enough: a cost of 2 with 2 stamina takes the
			// rematch path.
			if(mGameMode.Stamina <= mStaminaMeter.GetStamina())
			{
				MELODY.PLAYSFXONESHOT(AUDIO.SFX_POST_GAME_REMATCH);
				StartCoroutine(DoToggleRematch());
			}
			else
			{
				MELODY.PLAYSFXONESHOT(AUDIO.SFX_BUTTON_RECHARGE);
				StartCoroutine(DoShowStaminaRefillOverlay());
			}
		}
	}

	public void ToggleExit()
	{
		if(mToggleExit.isOn)
		{
			MELODY.PLAYSFXONESHOT(AUDIO.SFX_POST_GAME_EXIT);
			mState = PanelState.State_Exit;
			mToggleRematch.interactable = false;
			mToggleExit.interactable = false;
		}
	}

	private System.Collections.IEnumerator DoToggleRematch()
	{
		int staminaConsumed = GameModeDataManager.GetInstance().GetActiveGameMode().Stamina;

		// The state changes only after the consumption coroutine finishes, so polling sees
		// State_Rematch only once the meter update is done.
		yield return StartCoroutine(mStaminaMeter.ConsumeStamina(staminaConsumed));

		mState = PanelState.State_Rematch;
	}

	private void PrepareRematchOption()
	{
		if(mGameMode.Stamina <= mStaminaMeter.GetStamina())
		{
			mTextRematch.text = LOCO.TEXT(LOC.ID_BUTTON_REMATCH);
		}
		else
		{
			mTextRematch.text = LOCO.TEXT(LOC.ID_BUTTON_RECHARGE);
		}

		mStaminaMeter.ApplyConsumptionEffect(mGameMode.Stamina);
	}

	private System.Collections.IEnumerator DoShowStaminaRefillOverlay()
	{
		mStaminaMeter.ResetConsumptionEffect();
		mStaminaRefill.ShowOverlay();

		//wait until popup is closed to continue
		while(mStaminaRefill.IsBusy())
		{
			yield return null;
		}
		
		// ToggleRematch and ToggleExit act only when their toggle is on, so switching them off
		// here triggers no action in them.
		mToggleExit.isOn = false;
		mToggleRematch.isOn = false;
		
		// Re-run because stamina may have changed in the overlay, which can switch the label from
		// recharge to rematch.
		PrepareRematchOption();
		
		mToggleExit.interactable = true;
		mToggleRematch.interactable = true;
	}
}
