/*
 * Shows a timed round-start banner on both halves of the screen. DoShowPanels is a coroutine: it
 * turns the panel root on, writes the game mode description and the round number into the bottom
 * and top copies, swaps in the ready text after one delay, then hides the panel after a second
 * delay. InitPanels only stores the players and the tracker.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows both players which round starts, then that it is time to get ready.
/// </summary>
public class RoundStartPanels : MonoBehaviour
{
	/// <summary>
	/// Paths are relative to this object's transform, and each text exists once in the bottom panel
	/// and once in the top panel.
	/// </summary>
	private class GameObjectID
	{
		public static string PANEL_DATA = "PanelData";
		public static string BOTTOM_TEXT_ROUND = "PanelData/BottomRoundStartPanel/Text_Round";
		public static string TOP_TEXT_ROUND = "PanelData/TopRoundStartPanel/Text_Round";
		public static string BOTTOM_TEXT_MODE_DESC = "PanelData/BottomRoundStartPanel/Text_ModeDesc";
		public static string TOP_TEXT_MODE_DESC = "PanelData/TopRoundStartPanel/Text_ModeDesc";
	}

	// How long each text shows
	public float TextDisplayDelay = 1.0f;

	private Player mPlayerBottom;
	private Player mPlayerTop;
	private GameTracker mGameTracker;

	public void InitPanels(Player bottomPlayer, Player topPlayer, GameTracker gameTracker)
	{
		mPlayerBottom = bottomPlayer;
		mPlayerTop = topPlayer;
		mGameTracker = gameTracker;
	}

	/// <summary>
	/// The caller must run this as a coroutine. It lasts two TextDisplayDelay waits, so a delay of
	/// 1.0 gives about 2 seconds.
	/// </summary>
	public IEnumerator DoShowPanels(int currentRound)
	{
		// It is paired with the CANVAS.DECREF at the end, which runs only if this coroutine
		// reaches its last step.
		CANVAS.ADDREF();
		GameObject panelData = transform.FindChild(GameObjectID.PANEL_DATA).gameObject;
		panelData.SetActive(true);

		GameMode gameMode = GameModeDataManager.GetInstance().GetActiveGameMode();
		// With no active game mode, both description texts are set empty.
		string modeDesc = (null != gameMode) ? LOCO.TEXT(gameMode.RoundPanelModeDescID) : string.Empty;
		transform.FindChild(GameObjectID.BOTTOM_TEXT_MODE_DESC).GetComponent<Text>().text = modeDesc;
		transform.FindChild(GameObjectID.TOP_TEXT_MODE_DESC).GetComponent<Text>().text = modeDesc;

		MELODY.PLAYSFXONESHOT(AUDIO.SFX_ROUND_START);
		// The round number is passed to the localized text; round 3 shows the round text for 3.
		SetRoundText(LOCO.TEXT(LOC.ID_GAME_ROUND_PANEL_ROUND_X, currentRound));
		yield return new WaitForSeconds(TextDisplayDelay);

		SetRoundText(LOCO.TEXT(LOC.ID_GAME_ROUND_PANEL_READY));
		yield return new WaitForSeconds(TextDisplayDelay);

		panelData.SetActive(false);
		CANVAS.DECREF();
	}

	/// <summary>
	/// Writes the same text into both panels so the two players always see matching banners.
	/// </summary>
	private void SetRoundText(string text)
	{
		transform.FindChild(GameObjectID.BOTTOM_TEXT_ROUND).GetComponent<Text>().text = text;
		transform.FindChild(GameObjectID.TOP_TEXT_ROUND).GetComponent<Text>().text = text;
	}
}
