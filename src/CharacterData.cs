using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Character Data:
/// A serializable object reference that can be found in Assets/Resources_Data/CharacterDB. There is 
/// an in-editor interface for modifying this data. 
/// 
///   Values for in-game scene music        (UI and In Game) are held in AudioData
///   Values for in-game sfx                (only for in game) are held in SoundEffectData
///   Values for in-game min map images     (only for in game) are held in MiniMapData
///   Values for much character data        (UI and In Game) are held in CharacterData
///   Values for all cards ie numbers, rarity and colours     are held in CardData
///   Values for all attacks/stats/scaling  are held in AttackData
/// </summary>
public class CharacterData : ScriptableObject
{
  //Pass in a character ID from database to ask if it exists
  public bool Exists(string characterID)
  {
    return (null != GetCharacter(characterID));
  }

  public Character GetCharacter(string characterID)
  {
    Character result = null;
      
    foreach (Character character in Characters)
    {
      // The character must be enabled as well as match the ID. A disabled character reads as
      // missing, and if IDs repeat, the first enabled match wins.
      if (character.Enabled && characterID == character.ID)
      {
        result = character;
        break;
      }
    }

    return result;
  }

  public string GetRandomCharacterID()
  {
    string result = string.Empty;

    List<Character> enabledCharacters = GetEnabledCharacters();

    if (0 < enabledCharacters.Count)
    {
      // The integer overload of Random.Range excludes the upper bound, so the index stays within
      // the list.
      int index  = Random.Range(0, enabledCharacters.Count);
      result = enabledCharacters[index].ID;
    }

    return result;
  }

  //Empty string if character is null or not found
  public string GetNextCharacterID(Character character)
  {
    string result = string.Empty;

    if (null != character)
    {
      List<Character> enabledCharacters = GetEnabledCharacters();

      // IndexOf compares by reference, so the character must be an instance from Characters. A
      // disabled character gives -1 and an empty result.
      int index = enabledCharacters.IndexOf(character);
      if (-1 < index)
      {
        // This wraps from the last enabled character back to the first. With 3 enabled, index 2
        // gives 0.
        result = enabledCharacters[(index + 1) % enabledCharacters.Count].ID;
      }
    }

    return result;
  }

  //Empty string if character is null or not found
  public string GetPrevCharacterID(Character character)
  {
    string result = string.Empty;

    if (null != character)
    {
      List<Character> enabledCharacters = GetEnabledCharacters();

      int index = enabledCharacters.IndexOf(character);
      if (-1 < index)
      {
        // Count is added first so the index never goes negative. With 3 enabled, index 0 gives
        // (3+0-1)%3 = 2, the last one.
        result = enabledCharacters[(enabledCharacters.Count + index - 1) % enabledCharacters.Count].ID;
      }
    }

    return result;
  }

  public string GetFirstCharacterID()
  {
    string result = string.Empty;

    List<Character> enabledCharacters = GetEnabledCharacters();

    if (0 < enabledCharacters.Count)
    {
      result = enabledCharacters[0].ID;
    }

    // The assert fires only when no character is enabled, and the empty string is still returned.
    DEBUG.ASSERT((string.Empty != result), "No characters found!");

    return result;
  }

  private List<Character> GetEnabledCharacters()
  {
    List<Character> enabledCharacters = new List<Character>();

    foreach (Character character in Characters)
    {
      if (true == character.Enabled)
      {
        enabledCharacters.Add(character);
      }
    }

    return enabledCharacters;
  }
  
  //Character Data
  public List<Character> Characters = new List<Character>();
}
