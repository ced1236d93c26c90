using SmartLocalization;

/// <summary>
/// This class holds constants to be used as GAMEMODE_MODIFIERS identifiers.
/// 
/// </summary>
public class GAMEMODIFIER 
{
    //Instead of taking away a fuse when a fuse is destroyed, take 2. The spot where the fuse used to be will be blocked
    public static string CUT_FUSE = "CutFuse";

    //Parallel lines get matched: Eg A1 C2 B3 then A1 C2 B3 are matches
    public static string MATCH_DIAGONALS = "MatchDiagonals";

    //If board is no longer full and it was full, it will count as if they actually killed all the monsters
    public static string FULL_BOARD_KILLS = "FullBoardKills";

    //Cards no longer need button presses to rotate, only a drag action
    public static string NO_CARD_ROTATION = "NoCardRotation";

    //After a match, drag the buttons from the match to another circle to increase multiplier
    public static string CARD_CHAINING = "CardChaining";

    //When fuses are overkilled, they get replaced with another card from the deck
    public static string ENDLESS_BATTLEFIELD = "EndlessBattlefield";

    //Parallel lines get matched: Eg A1 A2 A3 C3 are matches
    public static string MATCH_L = "MatchL";

    //Pick a random card at the start of the game and choose to either increase the multiplier for that card,
    //or lower the time. Lowering the time will have an immediate effect on the timer.
    public static string LUCKY_DIP = "LuckyDip";

    //Can't see the numbers on the fuses at the start of the game
    public static string BLIND_NUMBERS = "BlindNumbers";

    //When a fuse is destroyed, it creates an explosion that destroys a random other fuse in the board, plus regular effect
    public static string EXPLODING_FUSES = "ExplodingFuses";

    //Can only rotate the card up to 3 times
    public static string LIMITED_CARD_ROTATION = "LimitedCardRotation";

    //Card rotation takes twice as long
    public static string SLOW_CARD_ROTATION = "SlowCardRotation";

    //Overkilling a fuse destroys it, removing it from the deck
    public static string OVERKILL_DESTROYS_CARD = "OverkillDestroysCard";

    //Pressing card rotation gets shuffled instead of rotated
    public static string RANDOM_CARD_ROTATION = "RandomCardRotation";

    //When a fuse is destroyed the timer is not reset
    public static string NO_FUSE_RESET = "NoFuseReset";

    //Counter that can potentially go down too low to be able to become fast enough to keep up with: 
    // Minimum possible is 1 second
    // Increases by 20% every time you get a trip in minigame
    public static string MATCH_AFFECTS_TIME = "MatchAffectsTime";
}
