using System.Collections.Generic;

/// <summary>
/// Lifetime play stats of one game mode, per character.
/// </summary>
[System.Serializable]
public class StatsDataGame
{
    public string GameModeID = string.Empty;
    public List<StatsDataCharacter> Characters = new List<StatsDataCharacter>();

    /// <summary>
    /// Returns the stats of the character in this mode, created when there are none yet.
    /// </summary>
    public StatsDataCharacter InitCharacterData(string characterID)
    {
        StatsDataCharacter characterData = Characters.Find(data => characterID == data.CharacterID);
        if (null == characterData)
        {
            characterData = new StatsDataCharacter { CharacterID = characterID };
            Characters.Add(characterData);
        }
        return characterData;
    }
}
