/*
 * Names game modes by string value. Nine difficulty identifiers pair Easy, Medium or Hard with a
 * suffix of 1, 3 or 5, and four further named modes follow.
 */
using SmartLocalization;

/// <summary>
/// This class holds constants to be used as GAMEMODE identifiers.
/// </summary>
public class GAMEMODE 
{
  public static string EASY_1 = "Easy-1";
  public static string EASY_3 = "Easy-3";
  public static string EASY_5 = "Easy-5";
  public static string MEDIUM_1 = "Medium-1";
  public static string MEDIUM_3 = "Medium-3";
  public static string MEDIUM_5 = "Medium-5";
  public static string HARD_1 = "Hard-1";
  public static string HARD_3 = "Hard-3";
  public static string HARD_5 = "Hard-5";

  /// <summary>
  /// Unlike the entries above, these names carry no difficulty suffix.
  /// </summary>
  public static string ANY_MODE = "AnyMode";
  public static string ESCAPE_THE_BOMB = "EscapeTheBomb";
  public static string FUSE_WAR = "FuseWar";
  public static string GAME_MODE_TEST = "GameModeTest";
}
