using System.Collections.Generic;
using UnityEngine;

//////////////////////////////////////////////////////////////////
/// 
/// Class: Deck
/// 
/// Description: 
/// Represents the deck of cards that will be shuffled 
/// and how card type ratios.
/// 
//////////////////////////////////////////////////////////////////
public class Deck
{
    private Character mCharacter = null;
    private List<CardData> mCardsInDeck = null;
    
    public Deck ()
    {
        mCardsInDeck = new List<CardData> ();
    }

    public void SetCharacter(Character character)
    {
        mCharacter = character;
    }

    // Build up the deck using ratios that have been set at design time
    public void PrepareDeck()
    {
        if (null != mCharacter)
        {
            // So I don't accidently copy anything over later
            List<CardData> CardDeckTemplate = new List<CardData> ();

            foreach (var cardData in mCharacter.Deck)
            {
                // Create a template of all the cards in the deck
                for (var template = 0; template < cardData.NumCardsInDeck; template++)
                {
                    // The same CardData reference is added for each copy, so duplicates are found
                    // by reference equality below.
                    CardDeckTemplate.Add (cardData);
                }

                // Add in the number of bombs is overkill mode
                if (GAMEMODS.ISACTIVE (GAMEMODIFIER.OVERKILL_DESTROYS_CARD) && CommonDefines.CARD_ID_BOMB == cardData.ID)
                {
                    int numBombs = GAMEMODS.GETQUANTITY (GAMEMODIFIER.OVERKILL_DESTROYS_CARD);

                    for (var template = 0; template < numBombs; template++)
                    {
                        CardDeckTemplate.Add (cardData);
                    }
                }
            }

            DEBUG.LOG ("Number of cards in deck: {0}", CardDeckTemplate.Count);

            // Cleared only after the template is built so a rebuild starts from an empty deck.
            mCardsInDeck.Clear ();

            // Add in cards from the deck using a true shuffle
            while (0 < CardDeckTemplate.Count)
            {
                // Drawing a random remaining card each time gives each ordering equal chance;
                // Range with ints excludes the upper bound.
                int index = UnityEngine.Random.Range (0, CardDeckTemplate.Count);
                CardData card = CardDeckTemplate [index];
                CardDeckTemplate.RemoveAt (index);
                mCardsInDeck.Add (card);
            }

            ///////////////////////////////////////////////////////
            // FIRST HAND LOGIC
            ///////////////////////////////////////////////////////

            // Remove the last card from a deck to force even pairs in the deck
            if (1 == mCardsInDeck.Count % 2)
            {
                mCardsInDeck.RemoveAt (mCardsInDeck.Count - 1);
            }

            // Go in pairs, and swap the value if the cards are the same
            // We're banking against the chance that our shuffle deck will actually be a perfect deck
            // We are simply double checking for extra security against random shuffles
            for (var cardIndex = 0; cardIndex < mCardsInDeck.Count; cardIndex += 2)
            {
                CardData cardA = mCardsInDeck [cardIndex];
                CardData cardB = mCardsInDeck [cardIndex + 1];

                // If both are equal, then swap
                if (cardA == cardB)
                {
                    // Find an appropriate swapping partner
                    for (var checkIndex = 0; checkIndex < mCardsInDeck.Count; checkIndex += 2)
                    {
                        CardData checkCardA = mCardsInDeck [checkIndex];
                        CardData checkCardB = mCardsInDeck [checkIndex + 1];

                        // Make sure we're checking different cards
                        if (cardA != checkCardA && cardA != checkCardB)
                        {
                            // Zero or one, choosing which card of the partner pair to trade.
                            int addValue = Random.Range (0, 2);
                            mCardsInDeck [cardIndex] = mCardsInDeck [checkIndex + addValue];
                            mCardsInDeck [checkIndex + addValue] = cardA;
                            break;
                        }
                    }
                }
            }

            // Second pass only reports pairs the swap could not fix, such as a deck made almost
            // entirely of one card.
            for (var cardIndex = 0; cardIndex < mCardsInDeck.Count; cardIndex += 2)
            {
                CardData cardA = mCardsInDeck [cardIndex];
                CardData cardB = mCardsInDeck [cardIndex + 1];

                if (cardA == cardB)
                {
                    DEBUG.ASSERT(false, "Cards should be unique!");
                }
            }
        }
        else
        {
            DEBUG.ASSERT (false, "No character assigned!");
        }
    }

    public int GetCardCount()
    {
        return (mCardsInDeck.Count);
    }

    // Get the next card in the pile - if our deck size is ZERO then return null
    public CardData GetNextCard ()
    {
        CardData returnVal = null;

        if (0 < mCardsInDeck.Count)
        {
            returnVal = mCardsInDeck [0];
            mCardsInDeck.RemoveAt (0);
        }

        return (returnVal);
    }

    /// <summary>
    /// Removes and returns the first card with this ID, or null when none is left; breaking at once
    /// keeps the foreach valid after the removal.
    /// </summary>
    public CardData GetCardWithID(int cardID)
    {
        CardData hintCard = null;

        foreach (CardData card in mCardsInDeck)
        {
            if (cardID == card.ID)
            {
                hintCard = card;
                mCardsInDeck.Remove (card);
                break;
            }
        }            

        return (hintCard);
    }

    /// <summary>
    /// Searches the character's card list rather than the remaining deck, so the image is found
    /// even after all copies are drawn.
    /// </summary>
    public Sprite GetCardImageByID(int cardID)
    {
        Sprite hintImage = null;

        foreach (CardData card in mCharacter.Deck)
        {
            if (cardID == card.ID)
            {
                hintImage = card.ImageCard;
                break;
            }
        }

        return (hintImage);
    }
}
