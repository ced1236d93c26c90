/*
 * Tracks which game modifiers are active during a match through a lazily created singleton, with
 * GAMEMODS offering a static shorthand for each call. A GameMode must be set before the
 * round-based calls. TriggerStartOfRoundModifiers activates a round's start modifiers, and
 * GetGameModifiers draws two random post-round choices; both skip IDs that have reached their
 * Quantity cap. Activation keeps two views in step: a count per ID, and a list of modifier objects
 * in activation order. Some rotation modifiers cancel each other out, and Reset clears both views
 * but keeps the game mode.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Static wrappers that forward to the singleton, so callers need no instance; the first call
/// creates it.
/// </summary>
public class GAMEMODS
{
    public static void  SETGAMEMODE(GameMode gameMode)
    {
        GameModifierSystem.GetInstance().SetGameMode(gameMode);
    }
    
    public static void  RESET()
    {
        GameModifierSystem.GetInstance().Reset();
    }
    
    public static void  ACTIVATE(string gameModifierID)
    {
        GameModifierSystem.GetInstance().Activate(gameModifierID);
    }
    
    public static bool  ISACTIVE(string gameModifierID)
    {
        return GameModifierSystem.GetInstance().IsActive(gameModifierID);
    }
    
    public static int   GETQUANTITY(string gameModifierID)
    {
        return GameModifierSystem.GetInstance().GetQuantity(gameModifierID);
    }

    public static void  TRIGGERSTARTROUND(int currentRound)
    {
        GameModifierSystem.GetInstance().TriggerStartOfRoundModifiers(currentRound);
    }

    public static void  GETMODIFIERS(int completedRound, List<GameModifier> gameModifiers)
    {
        GameModifierSystem.GetInstance().GetGameModifiers(completedRound, gameModifiers);
    }

    public static List<GameModifier> GETACTIVATEDMODIFIERS()
    {
        return GameModifierSystem.GetInstance().GetActivatedModifiers();
    }
};


public class GameModifierSystem
{
    private static GameModifierSystem                   mInstance = null;
	/// <summary>
	/// A key is added by every Activate call for a known ID, even when the cap blocks counting.
	/// IsActive therefore reports whether the key exists, not whether the count is positive.
	/// </summary>
	private Dictionary<string, int>                     mActiveModifiers;
	/// <summary>
	/// Holds one entry per counted activation, so a modifier activated twice appears twice.
	/// GetActivatedModifiers returns this list directly.
	/// </summary>
	private List<GameModifier>                          mActivatedModifiers;
    private GameModifierDataManager                     mGameModifierDataManager;
    /// <summary>
    /// Source of the per-round modifier lists. It is null until SetGameMode is called, and while it
    /// is null the round methods only assert.
    /// </summary>
    private GameMode                                    mGameMode;
    
    protected GameModifierSystem()
    {
        mActiveModifiers = new Dictionary<string, int>();
        mActivatedModifiers = new List<GameModifier>();
        // The data manager singleton is fetched once here and used for every ID lookup.
        mGameModifierDataManager = GameModifierDataManager.GetInstance();
        mGameMode = null;

        Reset();
    }

    public static GameModifierSystem GetInstance()
    {
        if (null == mInstance)
        {
            mInstance = new GameModifierSystem();
        }
        return mInstance;
    }
    
    public void SetGameMode(GameMode gameMode)
    {
        mGameMode = gameMode;
    }

	public void Reset()
	{
        mActiveModifiers.Clear();
		mActivatedModifiers.Clear();
	}

	public void Activate(string gameModifierID)
	{
	    GameModifier gameModifier = mGameModifierDataManager.GetGameModifier(gameModifierID);
        if (null != gameModifier)
        {
            if (!mActiveModifiers.ContainsKey(gameModifierID))
            {
                mActiveModifiers.Add(gameModifierID, 0);
            }
            int currentQuantity = mActiveModifiers[gameModifierID];
            // The count grows only up to Quantity. For example, with Quantity 2 the counts go 1
            // then 2, and a third call changes nothing.
            if (currentQuantity < gameModifier.Quantity)
            {
                mActiveModifiers[gameModifierID] = currentQuantity + 1;
                mActivatedModifiers.Add(gameModifier);
            }
            // Runs even when the cap blocked the increment, so activating a rotation modifier
            // still clears the opposing ones.
            CheckSpecialCaseModifiers(gameModifierID);
        }
        else
        {
            DEBUG.ASSERT(false, "No game modifier found with ID {0}", gameModifierID);
        }
	}
	
	public bool IsActive(string gameModifierID)
	{
		// True from the first Activate of a known ID until Reset or RemoveModifier drops the key.
		return mActiveModifiers.ContainsKey(gameModifierID);
	}

    public int GetQuantity(string gameModifierID)
    {
        int ret = 0;
        if (mActiveModifiers.ContainsKey(gameModifierID))
        {
            ret = mActiveModifiers[gameModifierID];
        }
        return ret;
    }

    public void TriggerStartOfRoundModifiers(int currentRound)
    {
        if (null != mGameMode)
        {
            if (1 <= currentRound)
            {
                // Rounds are 1-based while RoundModifiers is 0-based, so round 3 reads
                // RoundModifiers[2]. The mode needs an entry for every round passed in.
                int index = currentRound - 1;
                foreach (string currentModifierID in mGameMode.RoundModifiers[index].StartRoundModifiers)
                {
                    // Availability is checked for each ID as it comes, so a duplicate in the list
                    // activates again only while the count is under the cap.
                    if (IsAvailable(currentModifierID))
                    {
                        Activate(currentModifierID);
                    }
                }                
            }
            else
            {
                DEBUG.ASSERT(false, "Current Round is {0} but should be at least 1!", currentRound);
            }
        }
        else
        {
            DEBUG.ASSERT(false, "Game mode is null!");
        }
    }

    public void GetGameModifiers(int completedRound, List<GameModifier> gameModifiers)
    {
        if (null != mGameMode)
        {
            if (1 <= completedRound)
            {
                List<string> modifierPool = new List<string>();
                int index = completedRound - 1;
                //Get the modifiers for the round we just completed
                foreach (string currentModifierID in mGameMode.RoundModifiers[index].PostRoundChoiceModifiers)
                {
                    // Skips unavailable IDs and duplicates, so the pool holds distinct candidates.
                    if (IsAvailable(currentModifierID) && !modifierPool.Contains(currentModifierID))
                    {
                        modifierPool.Add(currentModifierID);
                    }
                }
                // Walks back through earlier rounds until two distinct IDs are pooled or round 1's
                // list has been added. For example, completing round 3 with one candidate pulls
                // from index 1, then from index 0 if still short.
                while (2 > modifierPool.Count && 0 < index)
                {
                    //We need more modifiers so look for the previous round while we do not have enough modifiers
                    index--;
                    GameModeRoundModifiers roundModifiers = mGameMode.RoundModifiers[index];
                    foreach (string currentModifierID in roundModifiers.PostRoundChoiceModifiers)
                    {
                        if (IsAvailable(currentModifierID) && !modifierPool.Contains(currentModifierID))
                        {
                            modifierPool.Add(currentModifierID);
                        }
                    }
                }
                DEBUG.LOG("We have {0} modifiers to pick from!", modifierPool.Count);
                // With fewer than two candidates nothing is added, so the caller never receives a
                // single choice.
                if (2 <= modifierPool.Count)
                {
                    //We have at least 2 modifiers to pool from, so get them randomly
                    for (int i = 0; 2 > i; ++i)
                    {
                        // Random.Range with int arguments excludes the upper bound. Removing the
                        // drawn ID before the second draw keeps the two picks distinct.
                        int poolIndex = UnityEngine.Random.Range(0, modifierPool.Count);
                        string selectedModifierID = modifierPool[poolIndex];
                        modifierPool.RemoveAt(poolIndex);
                        GameModifier gameModifier = mGameModifierDataManager.GetGameModifier(selectedModifierID);
                        if (null != gameModifier)
                        {
                            // Results are appended to whatever the caller's list already holds.
                            gameModifiers.Add(gameModifier);
                        }
                        else
                        {
                            DEBUG.ASSERT(false, "Game Modifier not found for ID {0}", selectedModifierID);
                        }
                    }
                }
            }
            else
            {
                DEBUG.ASSERT(false, "Completed Round is {0} but should be at least 1!", completedRound);
            }
        }
        else
        {
            DEBUG.ASSERT(false, "Game mode is null!");
        }
    }

	public List<GameModifier> GetActivatedModifiers()
	{
		// Returns the live list, so changes made by the caller alter this system's state, and
		// Reset also empties the list the caller holds.
		return mActivatedModifiers;
	}

    private bool IsAvailable(string gameModifierID)
    {
        bool isAvailable = false;
        GameModifier gameModifier = mGameModifierDataManager.GetGameModifier(gameModifierID);
        if (null != gameModifier)
        {
            int currentQuantity = GetQuantity(gameModifierID);
            // Unknown IDs are never available. Known IDs are available while their count is below
            // the cap.
            isAvailable = (currentQuantity < gameModifier.Quantity);
        }
        return isAvailable;
    }

    /// <summary>
    /// No card rotation and the three rotation variants exclude each other: activating one side
    /// removes the modifiers of the other side.
    /// </summary>
    private void CheckSpecialCaseModifiers(string modifierID)
    {
        if (GAMEMODIFIER.NO_CARD_ROTATION == modifierID)
        {
            RemoveModifier(GAMEMODIFIER.SLOW_CARD_ROTATION);
            RemoveModifier(GAMEMODIFIER.RANDOM_CARD_ROTATION);
            RemoveModifier(GAMEMODIFIER.LIMITED_CARD_ROTATION);
        }
        else if (GAMEMODIFIER.SLOW_CARD_ROTATION == modifierID ||
                GAMEMODIFIER.RANDOM_CARD_ROTATION == modifierID ||
                GAMEMODIFIER.LIMITED_CARD_ROTATION == modifierID)
        {
            RemoveModifier(GAMEMODIFIER.NO_CARD_ROTATION);
        }
    }

    private void RemoveModifier(string modifierID)
    {
        GameModifier modifier = mGameModifierDataManager.GetGameModifier(modifierID);
        // Acts only on modifiers found in the activated list, so a key with no list entry is left
        // in the count map.
        if (null != modifier && mActivatedModifiers.Contains(modifier))
        {
            // Removes every copy by reference and drops the count entirely. IsActive then turns
            // false and the cap counts again from zero.
            mActivatedModifiers.RemoveAll(item => ReferenceEquals(item, modifier));
            mActiveModifiers.Remove(modifierID);
        }
    }
}
