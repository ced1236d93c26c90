/*
 * Serialized game-mode settings edited as Unity assets. Each mode holds display text, images,
 * starting hearts, stamina, fuse lengths, flags for which rounds are enabled, and per-round lists
 * of modifier IDs. GameModifierSystem reads a mode's RoundModifiers by round number minus one, so
 * the order of that list matters.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameMode
{
	public string ID = string.Empty;
	public string Name = string.Empty;
	public string ModeDescriptionID = string.Empty;
	public string ModeDescription = string.Empty;
	public string RoundPanelModeDescID = string.Empty;
	public string RoundPanelModeDesc = string.Empty;
	public bool Enabled = false;
	public Sprite LabelImage = null;
	public Sprite IconImage = null;
	public int NumHearts = 0;
	public int Stamina = 0;
	public float FuseLength = 0;
	public float CutFuseLength = 0;
	public bool AlwaysShowFuse = false;
	public bool EnabledRound1 = false;
	public bool EnabledRound3 = false;
	public bool EnabledRound5 = false;
	public bool EnabledRound7 = false;
	public bool EnableRoundModifiers = false;
	public List<GameModeRoundModifiers> RoundModifiers = new List<GameModeRoundModifiers>();

	/// <summary>
	/// Collects the round numbers whose flags are set, in ascending order. For example, with
	/// EnabledRound1 and EnabledRound5 set the result is [1, 5], and with no flags set it is an
	/// empty list.
	/// </summary>
	public List<int> GetRoundsList()
	{
		List<int> roundList = new List<int>();
		if (EnabledRound1)
		{
			roundList.Add(1);
		}
		if (EnabledRound3)
		{
			roundList.Add(3);
		}
		if (EnabledRound5)
		{
			roundList.Add(5);
		}
		if (EnabledRound7)
		{
			roundList.Add(7);
		}
		return roundList;
	}
}

[System.Serializable]
public class GameModeRoundModifiers
{
	/// <summary>
	/// IDs that are activated when the round starts, each only while it is still under its Quantity
	/// cap.
	/// </summary>
	public List<string> StartRoundModifiers = new List<string>();
	/// <summary>
	/// IDs offered as choices after the round ends. When fewer than two are available, entries from
	/// earlier rounds are added to the pool.
	/// </summary>
	public List<string> PostRoundChoiceModifiers = new List<string>();
}

public class GameModeData : ScriptableObject
{
	public List<GameMode> GameModes = new List<GameMode>();
}
