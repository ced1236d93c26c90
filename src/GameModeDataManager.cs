using UnityEngine;

/// <summary>
/// Loads the game modes and keeps the one chosen for play, across scenes.
/// </summary>
public class GameModeDataManager
{
    private static GameModeDataManager mInstance = null;

    private class AssetDetails
    {
        public static string RUNTIME_ASSET_NAME = "PowerTrip/GameModeData";
        public static string ASSET_LOCATION = string.Format("Assets/Resources/{0}.asset", RUNTIME_ASSET_NAME);
    }

    private GameModeData mGameModeData;
    private GameMode mActiveGameMode = null;

    private GameModeDataManager()
    {
        mGameModeData = Resources.Load<GameModeData>(AssetDetails.RUNTIME_ASSET_NAME);
        if (null == mGameModeData)
        {
            mGameModeData = AssetController.Create<GameModeData>(AssetDetails.ASSET_LOCATION);
        }
    }

    public static GameModeDataManager GetInstance()
    {
        if (null == mInstance)
        {
            mInstance = new GameModeDataManager();
        }
        return mInstance;
    }

    /// <summary>
    /// Returns the game mode with the ID, or null when there is none.
    /// </summary>
    public GameMode GetGameMode(string gameModeID)
    {
        return mGameModeData.GameModes.Find(gameMode => gameModeID == gameMode.ID);
    }

    /// <summary>
    /// Makes the game mode with the ID the one to play.
    /// </summary>
    public void SetGameMode(string gameModeID)
    {
        mActiveGameMode = GetGameMode(gameModeID);
        DEBUG.ASSERT(null != mActiveGameMode, "No game mode found for ID {0}", gameModeID);
    }

    /// <summary>
    /// Returns the game mode to play, or null when none is set.
    /// </summary>
    public GameMode GetActiveGameMode()
    {
        return mActiveGameMode;
    }

    public void ResetActiveGameMode()
    {
        mActiveGameMode = null;
    }
}
