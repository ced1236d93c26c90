using System.Collections.Generic;
using UnityEngine;

// Global convenience access
public class GAMESTATS
{
    public static void INIT(Player bottomPlayer, Player topPlayer )
    {
        GameStatTracker.GetInstance ().InitGamePlayers (bottomPlayer, topPlayer);
    }

    public static void RESET()
    {
        GameStatTracker.GetInstance ().ResetData ();
    }

    public static void INCREASE(Player player, GameStatTracker.StatDataType statID, int statIncValue = 1)
    {
        GameStatTracker.GetInstance ().IncreaseStat (player, statID, statIncValue);
    }

    public static GameStatTracker.StatData GETDATA (Player player)
    {
        return (GameStatTracker.GetInstance ().GetData (player));
    }

    public static List<GameStatTracker.StatDataType> GETSTATS (Player bottomPlayer, Player topPlayer, int statCount)
    {
        return (GameStatTracker.GetInstance ().GetStatList (bottomPlayer, topPlayer, statCount));
    }
}

//////////////////////////////////////////////////////////////////
/// 
/// Class: GameStatTracker
/// 
/// Description: 
/// Tracks stat data - singelton class
/// 
//////////////////////////////////////////////////////////////////
public class GameStatTracker
{
    private static GameStatTracker mInstance = null;

    // Dictionary of player to round stats
    private Dictionary <Player, StatData> mStatData;

    /// <summary>
    /// Stat slots are indexed by these values, so MAX_DATA must stay last and no value may be given
    /// a number.
    /// </summary>
    public enum StatDataType
    {
        ROUNDS_WON,                 // Round wins (for UI)
        ROUNDS_LOST,                // Round losses (for UI)
        TILES_PLACED,               // Number of tiles played
        TILES_CHANGED,              // Number of tiles changed by this player
        MATCHES_MADE,               // Number of matches made
        MATCHES_MADE_DOUBLE,        // Number of 2x matches made
        MATCHES_MADE_TRIPLE,        // Number of 3x matches made
        MATCHES_OVERKILL,           // Number of overkills (3+ matches)
        DAMAGE_TAKEN,               // Damage that was done
        CLOSE_CALL_ROUND_WINS,      // Number of negligable health round wins 
        BLOW_OUT_ROUND_WINS,        // Number of complete health round wins 
        BLOWN_FUSES,                // Number of fuses blown with cards
        ROUND_OVER_NO_OPPONENT,     // Number of rounds over by eliminating opponent's deck without exploding
        ROUND_OVER_CARDS_LEFT,      // Number of cards left over when the round ended (for either win or lose)

        MAX_DATA
    }

    public class StatData
    {
        private int[] mStats = null;
        private int mStatDataTypeCount = -1;

        public StatData()
        {
            // Must be set before reset 
            mStatDataTypeCount = (int)StatDataType.MAX_DATA;

            mStats = new int [mStatDataTypeCount];
            ResetData ();
        }

        public void ResetData()
        {
            for (int index = 0; index < mStatDataTypeCount; index++ )
            {
                mStats [index] = 0;
            }
        }

        /// <summary>
        /// An out of range ID only asserts and changes nothing.
        /// </summary>
        public void IncreaseStat(StatDataType statID, int statIncValue)
        {
            int dataID = (int)statID;

            if (0 <= dataID && mStatDataTypeCount > dataID)
            {
                mStats [dataID] += statIncValue;
            }
            else
            {
                DEBUG.ASSERT (false, "Unhandled data ID: {0}", statID);
            }
        }

        // Get traking data
        public int GetStatData(StatDataType statID)
        {
            int statData = 0;
            int dataID = (int)statID;

            if (0 <= dataID && mStatDataTypeCount > dataID)
            {
                statData = mStats [dataID];
            }
            else
            {
                DEBUG.ASSERT(false, "Unhandled data ID: {0}", statID);
            }

            return (statData);
        }
    }

    // Here since we are dealing with a concrete implementation
    // and not an abstract class derivation.
    protected GameStatTracker()
    {
        mStatData = new Dictionary <Player, StatData> ();
        ResetData ();
    }

    // Singleton access
    public static GameStatTracker GetInstance()
    {
        // Created lazily on first use and kept for the whole run.
        if (null == mInstance)
        {
            mInstance = new GameStatTracker();
        }

        return mInstance;
    }

    // Reset our tracking data for everyone
    public void ResetData()
    {
        foreach (var playerData in mStatData.Values)
        {
            playerData.ResetData ();
        }
    }

    /// <summary>
    /// Dictionary.Add throws if either player is already a key, including when both arguments are
    /// the same player, so players cannot be added twice without a fresh tracker.
    /// </summary>
    public void InitGamePlayers(Player bottomPlayer, Player topPlayer)
    {
        mStatData.Add (bottomPlayer, new StatData ());
        mStatData.Add (topPlayer, new StatData ());
    }

    // Increase tracking stat
    public void IncreaseStat(Player player, StatDataType statID, int statIncValue)
    {
        if (null != player)
        {
            if (mStatData.ContainsKey (player))
            {
                StatData playerData = mStatData [player];
                playerData.IncreaseStat (statID, statIncValue);
            }
            else
            {
                DEBUG.ASSERT (false, "Could not find stat data for player character {0}", player.GetCharacter ().Name);
            }
        }
        else
        {
            DEBUG.ASSERT (false, "Game player is null!");
        }
    }

    public StatData GetData(Player player)
    {
        StatData statData = null;

        if (null != player)
        {
            if (mStatData.ContainsKey (player))
            {
                statData = mStatData [player];
            }
            else
            {
                DEBUG.ASSERT (false, "Player not found in dictionary!");
            }
        }
        else
        {
            DEBUG.ASSERT (false, "Player is null!");
        }

        return (statData);
    }

    /// <summary>
    /// Both players must be registered, since a missing one gives null stats and the loop below
    /// would throw.
    /// </summary>
    public List<StatDataType> GetStatList(Player bottomPlayer, Player topPlayer, int statCount)
    {
        List<StatDataType> returnList = new List<StatDataType>();
        List<StatDataType> addList = new List<StatDataType> ();

        StatData bottomPlayerStats = GetData (bottomPlayer);
        StatData topPlayerStats = GetData (topPlayer);

        // First add all the non-zero datas
        for (int index = 0; index < ((int)StatDataType.MAX_DATA); index++)
        {
            StatDataType statID = (StatDataType)index;

            // Only include data that actually involved this game
            if (bottomPlayerStats.GetStatData (statID) > 0 ||
                topPlayerStats.GetStatData (statID) > 0)
            {
                returnList.Add (statID);
            }
            else
            {
                addList.Add (statID);
            }
        }

        // Remove entries that exceed the limit
        while (statCount < returnList.Count)
        {
            int index = Random.Range (0, returnList.Count);
            returnList.RemoveAt (index);
        }

        // Add entries that took up empty slots
        while (statCount > returnList.Count)
        {
            // Get index of a random statadd entry
            int index = Random.Range (0, addList.Count);

            // Add element to return
            returnList.Add (addList [index]);

            // Remove element so we don't get a repeat number
            addList.RemoveAt (index);
        }

        return (returnList);
    }
}
