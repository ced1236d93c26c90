/*
 * Serialized catalogue of game modifiers, edited as a Unity asset. Quantity caps how many
 * activations GameModifierSystem counts for each modifier.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameModifier
{
	public string ID = string.Empty;
	public string Name = string.Empty;
	public string NameLocID = string.Empty;
	public string Description = string.Empty;
	public string DescriptionLocID = string.Empty;
	public bool Enabled = false;
	/// <summary>
	/// Unity does not serialize auto-properties, so this value is not stored with the asset.
	/// </summary>
	public bool Expanded { get; set; }
	public Sprite Image;
	/// <summary>
	/// With zero, Activate never counts the modifier and IsAvailable always reports it unavailable.
	/// </summary>
	public int Quantity = 0;
}

public class GameModifierData : ScriptableObject
{
	public List<GameModifier> GameModifiers = new List<GameModifier>();
}
