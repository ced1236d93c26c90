/*
 * Holds the keys for locally stored user data: a first-time flag, stamina, game wins, three
 * settings switches, the bottom and top characters, the winning character, game stats and the last
 * game mode ID. Each value is the literal key text, so changing a value changes the key used.
 */
using UnityEngine;

public class DATA 
{

    /*
     * Storing Local User Data
     */ 

    public static string ID_FIRST_TIME_PLAYER = "FirstTimePlayer"; 

    public static string ID_STAMINA = "Stamina"; 

    public static string ID_GAME_WINS = "GameWins"; 

    public static string ID_SETTING_HINTS = "SettingHints";
    public static string ID_SETTING_MUSIC = "SettingMusic";
    public static string ID_SETTING_SFX = "SettingSFX";

    public static string ID_BOTTOM_CHARACTER = "BottomCharacter";
    public static string ID_TOP_CHARACTER = "TopCharacter";

    public static string ID_WINNING_CHARACTER = "WinningCharacter";

    public static string ID_GAME_STATS = "GameStats";

    public static string ID_LAST_GAME_MODE_ID = "LastGameModeID";


}
