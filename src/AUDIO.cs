/*
 * Holds the string IDs for the project's audio as public static fields of one class, so every
 * caller uses the same spelling for each ID. Each value's prefix, Scr_, Game_ or SFX_, is part of
 * the string itself, so any lookup keyed on these IDs must match the whole value, prefix included.
 * The fields are neither const nor readonly, so any code can reassign them at runtime, and they
 * cannot be used as switch case labels.
 */
using UnityEngine;

public class AUDIO 
{

    /// <summary>
    /// The three Scr_ IDs come first, then the two Game_ battle IDs, and after those the SFX_ IDs;
    /// the grouping is only by position, since nothing in the class separates them.
    /// </summary>
    public static string SCR_INTRO = "Scr_Intro";
    public static string SCR_MODIFIER = "Scr_Modifier";
    public static string SCR_CHAR_SELECT = "Scr_CharSelect";
    public static string GAME_BATTLE1 = "Game_Battle1";
    public static string GAME_BATTLE2 = "Game_Battle2";
    /// <summary>
    /// The screen transition has separate in and out IDs, so playing one never implies the other.
    /// </summary>
    public static string SFX_SCREEN_TRANS_IN = "SFX_ScreenTransIn";
    public static string SFX_SCREEN_TRANS_OUT = "SFX_ScreenTransOut";
    public static string SFX_SELECT_CHAR = "SFX_SelectChar";
    public static string SFX_CHANGE_CHAR = "SFX_ChangeChar";
    public static string SFX_SELECT_MODIFIER = "SFX_SelectModifier";
    /// <summary>
    /// Numbered families such as ButtonClick1 to 3 and ButtonLevel1 to 3 give one ID per variant;
    /// nothing here chooses which variant is used.
    /// </summary>
    public static string SFX_BUTTON_CLICK1 = "SFX_ButtonClick1";
    public static string SFX_BUTTON_CLICK2 = "SFX_ButtonClick2";
    public static string SFX_BUTTON_CLICK3 = "SFX_ButtonClick3";
    public static string SFX_BUTTON_LEVEL1 = "SFX_ButtonLevel1";
    public static string SFX_BUTTON_LEVEL2 = "SFX_ButtonLevel2";
    public static string SFX_BUTTON_LEVEL3 = "SFX_ButtonLevel3";
    public static string SFX_BUTTON_ADVANCE = "SFX_ButtonAdvance";
    public static string SFX_BUTTON_BACK = "SFX_ButtonBack";
    public static string SFX_POST_GAME_EXIT = "SFX_PostGameExit";
    public static string SFX_POST_GAME_REMATCH = "SFX_PostGameRematch";
    public static string SFX_PANEL_READY = "SFX_PanelReady";
    public static string SFX_PANEL_ENTER = "SFX_PanelEnter";
    public static string SFX_PANEL_EXIT = "SFX_PanelExit";
    public static string SFX_PANEL_SWIPE = "SFX_PanelSwipe";
    public static string SFX_ROUND_MODIIFER = "SFX_RoundModiifer";
    public static string SFX_TILE_CHANGED = "SFX_TileChanged";
    public static string SFX_TILE_APPEARS = "SFX_TileAppears";
    /// <summary>
    /// CountdownStart and Countdown are distinct values, so a start cue and a repeating tick can be
    /// played as two different sounds.
    /// </summary>
    public static string SFX_COUNTDOWN_START = "SFX_CountdownStart";
    public static string SFX_COUNTDOWN = "SFX_Countdown";
    public static string SFX_ROUND_START = "SFX_RoundStart";
    public static string SFX_TILE_NO_ROTATE = "SFX_TileNoRotate";
    public static string SFX_TILE_ROTATE = "SFX_TileRotate";
    public static string SFX_DOOR_CLOSE = "SFX_DoorClose";
    public static string SFX_PLACE_TILE = "SFX_PlaceTile";
    public static string SFX_SHOW_CONNECTORS = "SFX_ShowConnectors";
    public static string SFX_PLAYER_HIT = "SFX_PlayerHit";
    public static string SFX_EXPLODE_START = "SFX_ExplodeStart";
    public static string SFX_EXPLODE = "SFX_Explode";
    public static string SFX_FUSE_ALMOST_UP = "SFX_FuseAlmostUp";
    public static string SFX_FINAL_EXPLODE_START = "SFX_FinalExplodeStart";
    public static string SFX_MUTE_SOUND_EFFECTS = "SFX_MuteSoundEffects";
    public static string SFX_TOGGLE_HELP = "SFX_ToggleHelp";
    public static string SFX_TOGGLE_CREDITS = "SFX_ToggleCredits";
    public static string SFX_STAMINA_CONSUMED = "SFX_StaminaConsumed";
    /// <summary>
    /// RefillStamina has five numbered IDs, 1 to 5, each with its own value.
    /// </summary>
    public static string SFX_REFILL_STAMINA1 = "SFX_RefillStamina1";
    public static string SFX_REFILL_STAMINA2 = "SFX_RefillStamina2";
    public static string SFX_REFILL_STAMINA3 = "SFX_RefillStamina3";
    public static string SFX_REFILL_STAMINA4 = "SFX_RefillStamina4";
    public static string SFX_REFILL_STAMINA5 = "SFX_RefillStamina5";

    public static string SFX_REFILL_HEART = "SFX_RefillHeart";
    public static string SFX_BUTTON_REFILL = "SFX_ButtonRefill";
    public static string SFX_BUTTON_RECHARGE = "SFX_ButtonRecharge";
    public static string SFX_RECHARGE = "SFX_Recharge";
    /// <summary>
    /// Scr_Win1 and Scr_Win2 sit among the SFX_ entries but keep the Scr_ prefix in their values.
    /// </summary>
    public static string SCR_WIN1 = "Scr_Win1";
    public static string SCR_WIN2 = "Scr_Win2";

    public static string SFX_POWER_UP = "SFX_PowerUp";
    public static string SFX_POWER_DOWN = "SFX_PowerDown";

    public static string SFX_JINGLE = "SFX_Jingle";

}
