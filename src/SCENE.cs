/*
 * Five scene names as strings, prefixed 01 to 05 from splash to main game.
 */
using UnityEngine;

public class SCENE 
{
    public static string _01_SPLASH_FINAL = "01_SplashFinal";
    public static string _02_TITLE_MENU = "02_TitleMenu";
    public static string _03_GAME_MODE_SELECTION = "03_GameModeSelection";
    public static string _04_CHARACTER_SELECT = "04_CharacterSelect";
    public static string _05_MAIN_GAME = "05_MainGame";
}
