/*
 * Holds one card's sprite, saved ID, four edge values and deck count; GetFaceValue reads an edge
 * by index in north, east, south, west order, and CopyCardData overwrites every field from another
 * card.
 */
using System;
using UnityEngine;

//////////////////////////////////////////////////////////////////
/// 
/// Class: CardData
/// 
/// Description: 
/// Data for cards and card images
/// 
//////////////////////////////////////////////////////////////////
[Serializable]
public class CardData
{
    public Sprite ImageCard = null; // Image for the card
    public int ID = -1; // ID saved in data files

    public int ValueNorth = 0;
    public int ValueEast = 0;
    public int ValueSouth = 0;
    public int ValueWest = 0;

    /// <summary>
    /// Deck.PrepareDeck adds this many references to this same object to its shuffle pool, so zero
    /// leaves the card out of the deck.
    /// </summary>
    public int NumCardsInDeck = 0;

    public int GetTotalValue ()
    {
        return (ValueNorth + ValueEast + ValueSouth + ValueWest);
    }

    public int GetFaceValue (int face)
    {
        int returnVal = -1;

        // Local mapping can be different to game defines
        int[] facevals = new int []{ ValueNorth, ValueEast, ValueSouth, ValueWest };

        // Valid faces are 0 to FACE_MAX - 1; any other value returns -1, e.g. face 4 with FACE_MAX
        // 4.
        if (0 <= face && CommonDefines.FACE_MAX > face)
        {
            returnVal = facevals [face];
        }

        return (returnVal);
    }

    public void AddToFaceValues(int addValue)
    {
        ValueNorth += addValue;
        ValueEast += addValue;
        ValueSouth += addValue;
        ValueWest += addValue;
    }

    public void CopyCardData(CardData cardData)
    {
        ID = cardData.ID;
        ImageCard = cardData.ImageCard;
        ValueNorth = cardData.ValueNorth;
        ValueEast = cardData.ValueEast;
        ValueSouth = cardData.ValueSouth;
        ValueWest = cardData.ValueWest;
        NumCardsInDeck = cardData.NumCardsInDeck;
    }
}
