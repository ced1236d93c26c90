/*
 * Gives one shared, lazily built access point to the game's character data asset. On construction,
 * and whenever Reset is called, it loads the asset from Resources, or creates it at the matching
 * Assets/Resources path when the load finds nothing. Lookups forward to that held asset, and
 * next/previous navigation turns the forwarded ID back into a Character.
 */
using UnityEngine;

public class CharacterDataManager
{
    private static CharacterDataManager mInstance = null;

    private class AssetDetails
    {
        public static string RUNTIME_ASSET_NAME = "PowerTrip/CharacterData";
        /// <summary>
        /// Built from the runtime name so both paths stay in step, giving
        /// "Assets/Resources/PowerTrip/CharacterData.asset".
        /// </summary>
        public static string ASSET_LOCATION = string.Format("Assets/Resources/{0}.asset", RUNTIME_ASSET_NAME);
    }

    private CharacterData mCharacterData;

	private CharacterDataManager()
	{
        Reset();
	}

    /// <summary>
    /// Creates the instance on the first call only, so every caller shares the same loaded data.
    /// </summary>
    public static CharacterDataManager GetInstance()
    {
        if(mInstance == null)
        {
            mInstance = new CharacterDataManager();
        }
        return mInstance;
    }

    public void Reset()
    {
        mCharacterData = Resources.Load<CharacterData>(AssetDetails.RUNTIME_ASSET_NAME);
        if (null == mCharacterData)
        {
            mCharacterData = AssetController.Create<CharacterData>(AssetDetails.ASSET_LOCATION);
        }
    }

    public bool Exists(string characterID)
    {
        return mCharacterData.Exists(characterID);
    }

    public Character GetCharacter(string characterID)
    {
        return mCharacterData.GetCharacter(characterID);
    }

    public string GetRandomCharacterID()
    {
        return mCharacterData.GetRandomCharacterID();
    }

    public string GetNextCharacterID(Character character)
    {
        return mCharacterData.GetNextCharacterID(character);
    }

    /// <summary>
    /// Returns null when given null; otherwise it asks the asset for the next ID and looks that ID
    /// up again as a Character.
    /// </summary>
    public Character GetNextCharacter(Character character)
    {
        Character nextCharacter = null;
        if (null != character)
        {
            nextCharacter = GetCharacter(GetNextCharacterID(character));
            DEBUG.LOG("Getting next character: {0}", nextCharacter.ID);
        }
        return nextCharacter;
    }

    public string GetPrevCharacterID(Character character)
    {
        return mCharacterData.GetPrevCharacterID(character);
    }

    public Character GetPrevCharacter(Character character)
    {
        Character prevCharacter = null;
        if (null != character)
        {
            prevCharacter = GetCharacter(GetPrevCharacterID(character));
            DEBUG.LOG("Getting previous character: {0}", prevCharacter.ID);
        }
        return prevCharacter;
    }

    public string GetFirstCharacterID()
    {
        return mCharacterData.GetFirstCharacterID();
    }
}
