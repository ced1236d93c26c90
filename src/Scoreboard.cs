/*
 * Fills one player's column of post-game stat lines. SetupStats gets the player's stat data once,
 * then walks this object's children in order. Child i gets the i-th requested stat type: its
 * localized label goes into Text_Stat and the player's value into Text_Value. Children past the
 * end of the list are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The post-game stat lines of one player: each line names a stat and shows the player's value.
/// </summary>
public class Scoreboard : MonoBehaviour
{
	private class GameObjectID
	{
		public static string TEXT_STAT = "Text_Stat";
		public static string TEXT_VALUE = "Text_Value";
	}

	/// <summary>
	/// Maps each stat type to its label text ID. A requested type missing here makes the dictionary
	/// lookup in SetupStats throw.
	/// </summary>
	private static Dictionary<GameStatTracker.StatDataType, string> mStatTextIDs = new Dictionary<GameStatTracker.StatDataType, string>
	{
		{ GameStatTracker.StatDataType.ROUNDS_WON, LOC.ID_POST_GAME_PANEL_ROUNDS_WON },
		{ GameStatTracker.StatDataType.ROUNDS_LOST, LOC.ID_POST_GAME_PANEL_ROUNDS_LOST },
		{ GameStatTracker.StatDataType.TILES_PLACED, LOC.ID_POST_GAME_PANEL_TILES_PLACED },
		{ GameStatTracker.StatDataType.TILES_CHANGED, LOC.ID_POST_GAME_PANEL_TILES_CHANGED },
		{ GameStatTracker.StatDataType.MATCHES_MADE, LOC.ID_POST_GAME_PANEL_MATCHES_MADE },
		{ GameStatTracker.StatDataType.MATCHES_MADE_DOUBLE, LOC.ID_POST_GAME_PANEL_MATCHES_MADE_DOUBLE },
		{ GameStatTracker.StatDataType.MATCHES_MADE_TRIPLE, LOC.ID_POST_GAME_PANEL_MATCHES_MADE_TRIPLE },
		{ GameStatTracker.StatDataType.MATCHES_OVERKILL, LOC.ID_POST_GAME_PANEL_MATCHES_OVERKILL },
		{ GameStatTracker.StatDataType.DAMAGE_TAKEN, LOC.ID_POST_GAME_PANEL_DAMAGE_TAKEN },
		{ GameStatTracker.StatDataType.CLOSE_CALL_ROUND_WINS, LOC.ID_POST_GAME_PANEL_CLOSE_CALL_WINS },
		{ GameStatTracker.StatDataType.BLOW_OUT_ROUND_WINS, LOC.ID_POST_GAME_PANEL_BLOW_OUT_WINS },
		{ GameStatTracker.StatDataType.BLOWN_FUSES, LOC.ID_POST_GAME_PANEL_BLOWN_FUSES },
		{ GameStatTracker.StatDataType.ROUND_OVER_NO_OPPONENT, LOC.ID_POST_GAME_PANEL_ROUND_OVER_NO_OPPONENT },
		{ GameStatTracker.StatDataType.ROUND_OVER_CARDS_LEFT, LOC.ID_POST_GAME_PANEL_ROUND_OVER_TILES_LEFT },
	};

	/// <summary>
	/// Fills one line per stat type, in order; lines beyond the list are hidden.
	/// </summary>
	public void SetupStats(Player player, List<GameStatTracker.StatDataType> statIDList)
	{
		GameStatTracker.StatData statData = GAMESTATS.GETDATA(player);
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform statLine = transform.GetChild(i);
			// Example: with five children and three stats, children 0 to 2 are shown and filled
			// and children 3 and 4 are hidden; stats beyond the child count never show.
			bool hasStat = i < statIDList.Count;
			statLine.gameObject.SetActive(hasStat);
			if (hasStat)
			{
				statLine.FindChild(GameObjectID.TEXT_STAT).GetComponent<Text>().text = LOCO.TEXT(mStatTextIDs[statIDList[i]]);
				// The value is shown through ToString, with no formatting.
				statLine.FindChild(GameObjectID.TEXT_VALUE).GetComponent<Text>().text = statData.GetStatData(statIDList[i]).ToString();
			}
		}
	}
}
