/*
 * Runs the post-game screen for both players at once. InitPanels finds the shared stamina refill
 * overlay, sets up a PostGamePanel for the bottom and top player, each with its own result text,
 * and initialises the round indicators. ShowPanel is a coroutine. It fills the indicators and both
 * scoreboards, prepares each panel for the winner and plays one of two win tracks. It then yields
 * every frame until either panel reports exit or rematch.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class PostGamePanels : MonoBehaviour 
{
	private class GameObjectID
	{
		public static string BOTTOM_PANEL = "PanelData/BottomPostGamePanel";
		public static string TOP_PANEL = "PanelData/TopPostGamePanel";
		
		public static string BOTTOM_RESULT = "PanelData/BottomPostGameScreen/Text_Result";
		public static string TOP_RESULT = "PanelData/TopPostGameScreen/Text_Result";
		
		public static string BOTTOM_SCOREBOARD = "PanelData/BottomPostGameScreen/Scoreboard";
		public static string TOP_SCOREBOARD = "PanelData/TopPostGameScreen/Scoreboard";
		
		public static string PANEL_DATA = "PanelData";
		
		public static string ROUND_INDICATORS = "PanelData/RoundIndicators";
		
		public static string STAMINA_REFILL = "PanelData/StaminaRefillOverlay";
	}

	/// <summary>
	/// Each panel handles one player's choice; both receive the same StaminaRefill instance.
	/// </summary>
	private PostGamePanel mBottomPostGamePanel;
	private PostGamePanel mTopPostGamePanel;
	
	private RoundIndicators mRoundIndicators;

	private StaminaRefill mStaminaRefill;

	private Player mPlayerBottom;
	private Player mPlayerTop;

	public void InitPanels(Player bottomPlayer, Player topPlayer, int numWins)
	{
		mPlayerBottom = bottomPlayer;
		mPlayerTop = topPlayer;

		mStaminaRefill = transform.FindChild(GameObjectID.STAMINA_REFILL).GetComponent<StaminaRefill>();

		mBottomPostGamePanel = transform.FindChild(GameObjectID.BOTTOM_PANEL).GetComponent<PostGamePanel>();
		mBottomPostGamePanel.SetupPanel(mPlayerBottom, numWins, transform.FindChild(GameObjectID.BOTTOM_RESULT).GetComponent<Text>(), mStaminaRefill);

		mTopPostGamePanel = transform.FindChild(GameObjectID.TOP_PANEL).GetComponent<PostGamePanel>();
		mTopPostGamePanel.SetupPanel(mPlayerTop, numWins, transform.FindChild(GameObjectID.TOP_RESULT).GetComponent<Text>(), mStaminaRefill);
		
		mRoundIndicators = transform.FindChild(GameObjectID.ROUND_INDICATORS).GetComponent<RoundIndicators>();
		mRoundIndicators.Init(mPlayerBottom, mPlayerTop, numWins);
	}
	
	public IEnumerator ShowPanel(GameTracker gameTracker)
	{	
		CANVAS.ADDREF();

		mRoundIndicators.SetupIndicators(gameTracker.GetWinner());
		transform.FindChild(GameObjectID.PANEL_DATA).gameObject.SetActive(true);

		// Both scoreboards get the same stat ID list, so the two players are compared on identical
		// stats.
		List<GameStatTracker.StatDataType> statIDList = GAMESTATS.GETSTATS(mPlayerBottom, mPlayerTop, CommonDefines.MAX_STATS); 
		transform.FindChild(GameObjectID.BOTTOM_SCOREBOARD).GetComponent<Scoreboard>().SetupStats(mPlayerBottom, statIDList);
		transform.FindChild(GameObjectID.TOP_SCOREBOARD).GetComponent<Scoreboard>().SetupStats(mPlayerTop, statIDList);

		Player winningPlayer = gameTracker.GetWinner();
		mBottomPostGamePanel.PrepareScreen(winningPlayer);
		mTopPostGamePanel.PrepareScreen(winningPlayer);

		// The refill overlay is flipped only when the top player won, since only the winner's
		// panel can open it.
		if(mPlayerTop == winningPlayer)
		{
			mStaminaRefill.FlipPanelData();
		}

		//play win music
		string[] audioMusicClipID = { AUDIO.SCR_WIN1, AUDIO.SCR_WIN2 };
		// Random.Range with integer bounds excludes the upper bound, so the index is 0 or 1.
		string winMusicID = audioMusicClipID[Random.Range(0, audioMusicClipID.Length)];
		MELODY.PLAYMUSIC(winMusicID);
		
		//hold until we get an input from one of the panels
		while(!IsExit() && !IsRematch())
		{
			yield return null;
		}
	}
	
	public bool IsExit()
	{
		// True when either player's panel chose exit.
		return mBottomPostGamePanel.GetState() == PostGamePanel.PanelState.State_Exit || PostGamePanel.PanelState.State_Exit == mTopPostGamePanel.GetState();
	}
	
	public bool IsRematch()
	{
		return mBottomPostGamePanel.GetState() == PostGamePanel.PanelState.State_Rematch || PostGamePanel.PanelState.State_Rematch == mTopPostGamePanel.GetState();
	}
}
