//////////////////////////////////////////////////////////////////
/// 
/// Class: CommonDefines
/// 
/// Description: 
/// Common Defines throughout the game
/// 
//////////////////////////////////////////////////////////////////
public class CommonDefines
{
    /// <summary>
    /// Static fields, not const, so any code can reassign them at runtime.
    /// </summary>
    public static int ROW_COUNT = 3;
    public static int COL_COUNT = 3;
    /// <summary>
    /// CardData.GetFaceValue indexes edges in this same north, east, south, west order.
    /// </summary>
    public static int FACE_NORTH = 0;
    public static int FACE_EAST = 1;
    public static int FACE_SOUTH = 2;
    public static int FACE_WEST = 3;
    /// <summary>
    /// Count of faces and the exclusive upper bound GetFaceValue checks.
    /// </summary>
    public static int FACE_MAX = 4;
    public static int MAX_CARDS_IN_HAND = 2;
    public static int MIN_WINS = 1;
    public static int MAX_WINS = 7;
    public static int MIN_HEARTS = 1;
    public static int MAX_HEARTS = 5;
    /// <summary>
    /// Deck.PrepareDeck matches this against CardData.ID to add extra bombs when the overkill
    /// modifier is active.
    /// </summary>
    public static int CARD_ID_BOMB = 6;
    public static int MAX_STAMINA = 5;
    public static int CHECK_NOTIFICATIONS_NUM_GAMES = 10;
    public static int MAX_STATS = 6;
    public static int INTERSTITIAL_AD_TIMER = 15;
}
