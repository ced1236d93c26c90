/*
 * Shows two game modifiers for one player to choose between and waits for the pick. Init stores
 * the tracker and player and sets up the round indicators, so it must run before any showing.
 * DoShowModifiers fills both slots from a two-item list and plays the show animation, then yields
 * every frame until SelectOption records a choice. The chosen modifier is activated and reported
 * as an event when it is pressed. The coroutine then clears the stored IDs and flag, hides the
 * panel and releases the canvas reference it took.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ModifierPanel : ComponentBase 
{
	private class GameObjectID
	{
		public static string IMAGE_MODIFIER1 = "PanelData/Modifier1/Image_IconModifier";
		public static string TEXT_MODIFIERDESC1 = "PanelData/Modifier1/Text_ModifierDesc";
		public static string TEXT_BUTTON_MODIFIER1 = "PanelData/Modifier1/Button/Text";

		public static string IMAGE_MODIFIER2 = "PanelData/Modifier2/Image_IconModifier";
		public static string TEXT_MODIFIERDESC2 = "PanelData/Modifier2/Text_ModifierDesc";
		public static string TEXT_BUTTON_MODIFIER2 = "PanelData/Modifier2/Button/Text";

		public static string ROUND_INDICATORS = "PanelData/RoundIndicators";
	}
	
	private class AnimationID
	{
		public static string SHOW_PANEL = "ShowPanel";
		public static string HIDE_PANEL = "HidePanel";
	}
	
	/// <summary>
	/// Set by HandleOptionSelected and polled by DoShowModifiers; PreparePanel and ResetOptions
	/// clear it so each showing starts unselected.
	/// </summary>
	private bool mOptionSelected;
	/// <summary>
	/// Modifier IDs for the two slots, filled by PreparePanel and emptied again by ResetOptions
	/// after a pick.
	/// </summary>
	private string mOption1ID = string.Empty;
	private string mOption2ID = string.Empty;
	
	private GameTracker mGameTracker;
	private Player mPlayer;
	
	private RoundIndicators mRoundIndicators;
	
	public void Init(GameTracker gameTracker, Player player)
	{
		mGameTracker = gameTracker;
		mPlayer = player;
		
		mRoundIndicators = transform.FindChild(GameObjectID.ROUND_INDICATORS).GetComponent<RoundIndicators>();
		mRoundIndicators.Init(player, mGameTracker.GetOpponent(player), mGameTracker.GetNumWins());
	}
	
	public IEnumerator DoShowModifiers(List<GameModifier> gameModifiers)
	{
		// A call made while an animation is already running does nothing, so no second canvas
		// reference or wait loop is started.
		if(!IsAnimating())
		{
			// Paired with the DECREF at the end; both are skipped together when the guard fails.
			CANVAS.ADDREF();

			PreparePanel(gameModifiers);

			yield return StartCoroutine(DoPlayAnimation(AnimationID.SHOW_PANEL));

			MELODY.PLAYSFXONESHOT(AUDIO.SFX_PANEL_ENTER);
			AdManager.ShowBanner(mGameTracker.IsBottomPlayer(mPlayer));
			
			while(!mOptionSelected)
			{
				yield return null;
			}
			
			ResetOptions();

			yield return StartCoroutine(DoPlayAnimation(AnimationID.HIDE_PANEL));
	
			MELODY.PLAYSFXONESHOT(AUDIO.SFX_PANEL_EXIT);
			AdManager.HideBanner();
	
			CANVAS.DECREF();
		}
	}
	
	private void PreparePanel(List<GameModifier> gameModifiers)
	{
		// Only a list of exactly two modifiers fills the slots; any other length leaves the
		// panel's icons, text and IDs as they were.
		if(gameModifiers.Count == 2)
		{
			mRoundIndicators.SetupIndicators(mGameTracker.GetLastRoundWinner());
			
			GameModifier modifier1 = gameModifiers[0];
			mOption1ID = modifier1.ID;
			transform.FindChild(GameObjectID.IMAGE_MODIFIER1).GetComponent<Image>().sprite = modifier1.Image;
			transform.FindChild(GameObjectID.TEXT_MODIFIERDESC1).GetComponent<Text>().text = LOCO.TEXT(modifier1.DescriptionLocID);
			transform.FindChild(GameObjectID.TEXT_BUTTON_MODIFIER1).GetComponent<Text>().text = LOCO.TEXT(modifier1.NameLocID);
			
			GameModifier modifier2 = gameModifiers[1];
			mOption2ID = modifier2.ID;
			transform.FindChild(GameObjectID.IMAGE_MODIFIER2).GetComponent<Image>().sprite = modifier2.Image;
			transform.FindChild(GameObjectID.TEXT_MODIFIERDESC2).GetComponent<Text>().text = LOCO.TEXT(modifier2.DescriptionLocID);
			transform.FindChild(GameObjectID.TEXT_BUTTON_MODIFIER2).GetComponent<Text>().text = LOCO.TEXT(modifier2.NameLocID);
			
			mOptionSelected = false;
		}
	}
	
	/// <summary>
	/// optionID 1 selects the first slot and 2 the second; any other value only raises an assert.
	/// </summary>
	public void SelectOption(int optionID)
	{
		if(optionID == 1)
		{
			HandleOptionSelected(mOption1ID);
		}
		else if(optionID == 2)
		{
			HandleOptionSelected(mOption2ID);
		}
		else
		{
			DEBUG.ASSERT(false, "Invalid option {0}", optionID);
		}
	}
	
	private void HandleOptionSelected(string optionID)
	{
		// Only the first press of a showing counts.
		if(mOptionSelected)
		{
			return;
		}

		MELODY.PLAYSFXONESHOT(AUDIO.SFX_SELECT_MODIFIER);

		GAMEMODS.ACTIVATE(optionID);
		
		CANARY.SEND(new ModifierPickEvent(optionID));
		
		mOptionSelected = true;
	}
	
	private void ResetOptions()
	{
		mOption1ID = string.Empty;
		mOption2ID = string.Empty;
		mOptionSelected = false;
	}
}
