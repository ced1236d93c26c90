/*
 * Holds one character's editable data: identity text, selection-screen and in-game colours,
 * sprites, font, particle prefabs and a deck of card entries. GetDeckCardCount totals the deck by
 * adding up each entry's copy count.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;

//Struct to store all the data for a character
[System.Serializable]
public class Character 
{
  /// <summary>
  /// Starts false, so a new entry stays invisible to CharacterData's lookups, which only return
  /// enabled characters, until it is switched on.
  /// </summary>
  public bool Enabled = false;
  public string ID = string.Empty;
  public string Name = "Character Name";
  public string BackStory = "No Back Story";
  public string Personality = "No Personality";
  public string Bio = "No Bio";
  public string Demographic = "No Demographic";
  public string Priority = "No Priority";

  //Selection Metrics
  public Color CharSelectBackgroundColour = Color.white;
  public Color CharSelectImageOutlineColour = Color.white;
   
  //Deck of cards to draw from
  public List<CardData> Deck = new List<CardData>();

  //Game UI
  public Color GameHeartsColour = Color.white;
  public Color GameTimerColour = Color.white;
  public Color GameTileColour = Color.white;
  public Color GameTileConnectorColour = Color.white;  
  public Color GameMainBackgroundColour = Color.white;  
  public Color GamePlayerAttackedColour = Color.white;
  public Color GamePanelColour =  Color.white;
  public Color GamePanelButtonColour = Color.white;
  public Color GamePanelRoundColour = Color.white; 

  public Sprite ImageNormal;
  public Sprite ImageBanner;
  public Sprite ImageWin;
  public Sprite ImageLose;
  public Font Font;

  //Particle effects
  public GameObject Particle1Effect;
  public GameObject Particle2Effect;
  public Color GameParticle1Colour = Color.white;
  public Color GameParticle2Colour = Color.white;

  /// <summary>
  /// An auto-property, so Unity's serializer does not save it with the other fields.
  /// </summary>
  public bool Expanded{get;set;}

  public int GetDeckCardCount()
  {
    // Sums NumCardsInDeck over every entry, so entries with 3 and 2 copies give 5, and an empty
    // deck gives 0.
    int result = 0;
    foreach(CardData card in Deck)
    {
      result += card.NumCardsInDeck;
    }

    return result;
  }
}
