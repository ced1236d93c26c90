using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

/// <summary>
/// Lifetime play stats per game mode and character, kept in the game data under DATA.ID_GAME_STATS.
/// Every game is recorded for both of its players, so the totals of games, rounds and time halve the
/// sum of the records.
/// </summary>
public class StatsDataManager
{
    private static StatsDataManager mInstance = null;

    private static JsonSerializerOptions mJsonOptions = new JsonSerializerOptions { IncludeFields = true };

    private List<StatsDataGame> mGames = new List<StatsDataGame>();

    private StatsDataManager()
    {
    }

    public static StatsDataManager GetInstance()
    {
        if (null == mInstance)
        {
            mInstance = new StatsDataManager();
        }
        return mInstance;
    }

    /// <summary>
    /// Reads the stats from the game data; none saved yet gives empty stats.
    /// </summary>
    public void LoadData()
    {
        string savedStats = GAMEDATA.GETSTRING(DATA.ID_GAME_STATS);
        mGames = string.IsNullOrEmpty(savedStats) ? new List<StatsDataGame>() : JsonSerializer.Deserialize<List<StatsDataGame>>(savedStats, mJsonOptions);
    }

    /// <summary>
    /// Writes the stats to the game data and saves them.
    /// </summary>
    public void SaveData()
    {
        GAMEDATA.SETSTRINGSAVE(DATA.ID_GAME_STATS, JsonSerializer.Serialize(mGames, mJsonOptions));
    }

    /// <summary>
    /// Returns the stats of the game mode, created when there are none yet.
    /// </summary>
    public StatsDataGame InitGameMode(string gameModeID)
    {
        StatsDataGame gameData = mGames.Find(data => gameModeID == data.GameModeID);
        if (null == gameData)
        {
            gameData = new StatsDataGame { GameModeID = gameModeID };
            mGames.Add(gameData);
        }
        return gameData;
    }

    public int GetTotalGamesStarted()
    {
        return AllCharacters().Sum(data => data.GamesStarted) / 2;
    }

    public int GetTotalGamesPlayed()
    {
        return AllCharacters().Sum(data => data.GamesPlayed) / 2;
    }

    public int GetTotalRoundsPlayed()
    {
        return AllCharacters().Sum(data => data.RoundsPlayed) / 2;
    }

    public int GetTotalTimePlayedSeconds()
    {
        return AllCharacters().Sum(data => data.TimePlayedSeconds) / 2;
    }

    /// <summary>
    /// Matches are each player's own, so they add up over both players.
    /// </summary>
    public int GetTotalMatches()
    {
        return AllCharacters().Sum(data => data.Matches);
    }

    /// <summary>
    /// The average length in seconds of a played game of the mode; 0 when none was played.
    /// </summary>
    public int GetAverageTimePlayed(string gameModeID)
    {
        List<StatsDataCharacter> modeCharacters = mGames.Where(data => gameModeID == data.GameModeID).SelectMany(data => data.Characters).ToList();
        int gamesPlayed = modeCharacters.Sum(data => data.GamesPlayed);
        return (0 < gamesPlayed) ? modeCharacters.Sum(data => data.TimePlayedSeconds) / gamesPlayed : 0;
    }

    /// <summary>
    /// Adds each character's games played, over all modes, to the dictionary.
    /// </summary>
    public void GetCharacterGamesPlayedStats(Dictionary<string, int> gamesPlayedPerCharacter)
    {
        foreach (StatsDataCharacter characterData in AllCharacters())
        {
            int gamesPlayed;
            gamesPlayedPerCharacter.TryGetValue(characterData.CharacterID, out gamesPlayed);
            gamesPlayedPerCharacter[characterData.CharacterID] = gamesPlayed + characterData.GamesPlayed;
        }
    }

    private IEnumerable<StatsDataCharacter> AllCharacters()
    {
        return mGames.SelectMany(data => data.Characters);
    }
}
