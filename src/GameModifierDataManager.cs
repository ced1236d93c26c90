using UnityEngine;

/// <summary>
/// Loads the game modifiers; each modifier is one instance for the whole game.
/// </summary>
public class GameModifierDataManager
{
	private static GameModifierDataManager mInstance = null;

	private class AssetDetails
	{
		public static string RUNTIME_ASSET_NAME = "PowerTrip/GameModifierData";
		public static string ASSET_LOCATION = string.Format("Assets/Resources/{0}.asset", RUNTIME_ASSET_NAME);
	}

	private GameModifierData mGameModifierData;

	private GameModifierDataManager()
	{
		mGameModifierData = Resources.Load<GameModifierData>(AssetDetails.RUNTIME_ASSET_NAME);
		if (null == mGameModifierData)
		{
			mGameModifierData = AssetController.Create<GameModifierData>(AssetDetails.ASSET_LOCATION);
		}
	}

	public static GameModifierDataManager GetInstance()
	{
		if (null == mInstance)
		{
			mInstance = new GameModifierDataManager();
		}
		return mInstance;
	}

	/// <summary>
	/// Returns the enabled modifier with the ID, or null when there is none.
	/// </summary>
	public GameModifier GetGameModifier(string gameModifierID)
	{
		return mGameModifierData.GameModifiers.Find(gameModifier => gameModifier.Enabled && gameModifierID == gameModifier.ID);
	}
}
