/*
 * Holds string IDs as public static fields. Each value has the form Group.Key, or for PowerTrip
 * entries a longer dotted path, and lookups must match that exact text. The fields are neither
 * const nor readonly, so any code can reassign them. The comment headings group the fields, but
 * each field's group comes only from its value, not from the heading.
 */
using UnityEngine;

public class LOC 
{
    // SETTINGS
    public static string ID_SETTINGS_CREDITS = "Settings.Credits";
    /// <summary>
    /// The constant names do not always match their values: for example, ID_SETTINGS_PANEL_CREDITS
    /// maps to SettingsPanel.Credits, while ID_SETTINGS_CREDITS maps to Settings.Credits, and these
    /// are two different keys.
    /// </summary>
    public static string ID_SETTINGS_GAME_SETTINGS = "Settings.GameSettings"; 
    public static string ID_SETTINGS_RESUME_GAME = "Settings.ResumeGame";
    public static string ID_SETTINGS_INKPAD = "Settings.Inkpad";
    public static string ID_SETTINGS_INKPAD_MORE_FUN = "Settings.InkpadMoreFun";
    public static string ID_SETTINGS_PANEL_CREDITS = "SettingsPanel.Credits";
    public static string ID_SETTINGS_PANEL_INKPAD = "SettingsPanel.Inkpad";
    public static string ID_SETTINGS_QUIT_GAME= "Settings.QuitGame";
    /// <summary>
    /// QuitGame and QuitGameConfirm are separate keys, so the prompt and its confirmation text can
    /// differ.
    /// </summary>
    public static string ID_SETTINGS_QUIT_GAME_CONFIRM= "Settings.QuitGameConfirm";
    public static string ID_SETTINGS_TOGGLE_MUSIC = "Settings.ToggleMusic";
    public static string ID_SETTINGS_TOGGLE_SFX = "Settings.ToggleSFX";
    /// <summary>
    /// The SettingOption Yes and No values are separate from the Button Yes and No values under
    /// BUTTONS, so changing one pair does not affect the other.
    /// </summary>
    public static string ID_SETTING_OPTION_YES = "SettingOption.Yes";
    public static string ID_SETTING_OPTION_NO = "SettingOption.No";
    /// <summary>
    /// This Overlay key sits under the settings heading, but its group is Overlay, the same group
    /// as ID_OVERLAY_REFILL_STAMINA at the end of the class.
    /// </summary>
    public static string ID_OVERLAY_LEAVE_GAME = "Overlay.LeaveGame";

    // BUTTONS
    public static string ID_BUTTON_BACK = "Button.Back";
    /// <summary>
    /// The button IDs are listed alphabetically by key, from Back to Yes.
    /// </summary>
    public static string ID_BUTTON_EXIT = "Button.Exit";
    public static string ID_BUTTON_NO = "Button.No";
    public static string ID_BUTTON_READY = "Button.Ready";
    public static string ID_BUTTON_RECHARGE = "Button.Recharge";
    public static string ID_BUTTON_REMATCH = "Button.Rematch";
    public static string ID_BUTTON_SELECT = "Button.Select";
    public static string ID_BUTTON_START = "Button.Start";
    public static string ID_BUTTON_YES = "Button.Yes";

    // SPLASH
    public static string ID_SPLASH_COPYRIGHT = "Splash.Copyright";

    // MODIFIER
    public static string ID_GAME_MODIFIER_LIMITED_CARD_ROTATION = "GameModifier.LimitedCardRotation";
    /// <summary>
    /// The modifier entries come in 15 pairs, and each name key has a matching key with a Desc
    /// suffix; adding a modifier means adding both fields.
    /// </summary>
    public static string ID_GAME_MODIFIER_LIMITED_CARD_ROTATION_DESC = "GameModifier.LimitedCardRotationDesc";
    public static string ID_GAME_MODIFIER_CUT_FUSE = "GameModifier.CutFuse";
    public static string ID_GAME_MODIFIER_CUT_FUSE_DESC = "GameModifier.CutFuseDesc";
    public static string ID_GAME_MODIFIER_EXPLODING_FUSES = "GameModifier.ExplodingFuses";
    public static string ID_GAME_MODIFIER_EXPLODING_FUSES_DESC = "GameModifier.ExplodingFusesDesc";
    public static string ID_GAME_MODIFIER_NO_FUSE_RESET = "GameModifier.NoFuseReset";
    public static string ID_GAME_MODIFIER_NO_FUSE_RESET_DESC = "GameModifier.NoFuseResetDesc";
    public static string ID_GAME_MODIFIER_ENABLE_CARD_CHAINING = "GameModifier.EnableCardChaining";
    public static string ID_GAME_MODIFIER_ENABLE_CARD_CHAINING_DESC = "GameModifier.EnableCardChainingDesc";
    public static string ID_GAME_MODIFIER_BLIND_NUMBERS = "GameModifier.BlindNumbers";
    public static string ID_GAME_MODIFIER_BLIND_NUMBERS_DESC = "GameModifier.BlindNumbersDesc";
    public static string ID_GAME_MODIFIER_SLOW_CARD_ROTATION = "GameModifier.SlowCardRotation";
    public static string ID_GAME_MODIFIER_SLOW_CARD_ROTATION_DESC = "GameModifier.SlowCardRotationDesc";
    public static string ID_GAME_MODIFIER_MATCH_DIAGONALS = "GameModifier.MatchDiagonals";
    public static string ID_GAME_MODIFIER_MATCH_DIAGONALS_DESC = "GameModifier.MatchDiagonalsDesc";
    public static string ID_GAME_MODIFIER_NO_CARD_ROTATION = "GameModifier.NoCardRotation";
    public static string ID_GAME_MODIFIER_NO_CARD_ROTATION_DESC = "GameModifier.NoCardRotationDesc";
    public static string ID_GAME_MODIFIER_RANDOM_CARD_ROTATION = "GameModifier.RandomCardRotation";
    public static string ID_GAME_MODIFIER_RANDOM_CARD_ROTATION_DESC = "GameModifier.RandomCardRotationDesc";
    public static string ID_GAME_MODIFIER_FULL_BOARD_KILLS = "GameModifier.FullBoardKills";
    public static string ID_GAME_MODIFIER_FULL_BOARD_KILLS_DESC = "GameModifier.FullBoardKillsDesc";
    public static string ID_GAME_MODIFIER_ENDLESS_BATTLEFIELD = "GameModifier.EndlessBattlefield";
    public static string ID_GAME_MODIFIER_ENDLESS_BATTLEFIELD_DESC = "GameModifier.EndlessBattlefieldDesc";
    public static string ID_GAME_MODIFIER_MATCHES_REDUCES_TIME = "GameModifier.MatchesReducesTime";
    public static string ID_GAME_MODIFIER_MATCHES_REDUCES_TIME_DESC = "GameModifier.MatchesReducesTimeDesc";
    public static string ID_GAME_MODIFIER_LUCKY_DIP = "GameModifier.LuckyDip";
    public static string ID_GAME_MODIFIER_LUCKY_DIP_DESC = "GameModifier.LuckyDipDesc";
    public static string ID_GAME_MODIFIER_OVERKILL_DESTROYS_CARDS = "GameModifier.OverkillDestroysCards";
    public static string ID_GAME_MODIFIER_OVERKILL_DESTROYS_CARDS_DESC = "GameModifier.OverkillDestroysCardsDesc";

    // GAME MODE
    public static string ID_GAME_MODE_HEADER_BATTLE = "GameMode.HeaderBattle";
    public static string ID_GAME_MODE_HEADER_STATS = "GameMode.HeaderStats";
    public static string ID_GAME_MODE_HEADER_OPTIONS = "GameMode.HeaderOptions";
    /// <summary>
    /// The three intensity levels Low, Med and High each have their own key next to the Intensity
    /// label.
    /// </summary>
    public static string ID_GAME_MODE_INTENSITY = "GameMode.Intensity";
    public static string ID_GAME_MODE_INTENSITY_LOW = "GameMode.IntensityLow";
    public static string ID_GAME_MODE_INTENSITY_MED = "GameMode.IntensityMed";
    public static string ID_GAME_MODE_INTENSITY_HIGH = "GameMode.IntensityHigh";
    public static string ID_GAME_MODE_ENERGY = "GameMode.Energy";
    public static string ID_GAME_MODE_ROUNDS_TO_WIN = "GameMode.RoundsToWin";
    public static string ID_GAME_MODE_ESTIMATED_TIME = "GameMode.EstimatedTime";
    public static string ID_GAME_MODE_EST_TIME_NA = "GameMode.EstTimeNA";
    public static string ID_GAME_MODE_FAVOURITE_CHAR = "GameMode.FavouriteChar";
    public static string ID_GAME_MODE_GAMES_PLAYED = "GameMode.GamesPlayed";
    /// <summary>
    /// The key WinsX ends in X, as does RoundX under the game heading; nothing in this class fills
    /// in that X.
    /// </summary>
    public static string ID_GAME_MODE_WINS_X = "GameMode.WinsX";
    public static string ID_GAME_MODE_MATCHES = "GameMode.Matches";
    public static string ID_GAME_MODE_ROUNDS_PLAYED = "GameMode.RoundsPlayed";
    public static string ID_GAME_MODE_TIME_PLAYED = "GameMode.TimePlayed";
    public static string ID_GAME_MODE_HOW_TO_PLAY = "GameMode.HowToPlay";

    /// <summary>
    /// The PowerTrip descriptions form a grid: two kinds, RoundDesc and GameDesc, each for Easy,
    /// Medium and Hard, each at 1, 3 and 5, which makes 18 keys in total. A missing combination,
    /// such as Easy2, has no field.
    /// </summary>
    public static string ID_GAME_MODE_POWER_TRIP_ROUND_DESC_EASY1 = "GameMode.PowerTrip.RoundDesc.Easy1";
    public static string ID_GAME_MODE_POWER_TRIP_ROUND_DESC_EASY3 = "GameMode.PowerTrip.RoundDesc.Easy3";
    public static string ID_GAME_MODE_POWER_TRIP_ROUND_DESC_EASY5 = "GameMode.PowerTrip.RoundDesc.Easy5";

    public static string ID_GAME_MODE_POWER_TRIP_ROUND_DESC_MEDIUM1 = "GameMode.PowerTrip.RoundDesc.Medium1";
    public static string ID_GAME_MODE_POWER_TRIP_ROUND_DESC_MEDIUM3 = "GameMode.PowerTrip.RoundDesc.Medium3";
    public static string ID_GAME_MODE_POWER_TRIP_ROUND_DESC_MEDIUM5 = "GameMode.PowerTrip.RoundDesc.Medium5";

    public static string ID_GAME_MODE_POWER_TRIP_ROUND_DESC_HARD1 = "GameMode.PowerTrip.RoundDesc.Hard1";
    public static string ID_GAME_MODE_POWER_TRIP_ROUND_DESC_HARD3 = "GameMode.PowerTrip.RoundDesc.Hard3";
    public static string ID_GAME_MODE_POWER_TRIP_ROUND_DESC_HARD5 = "GameMode.PowerTrip.RoundDesc.Hard5";

    /// <summary>
    /// GameDesc keys mirror the RoundDesc keys one for one and differ only in the middle segment of
    /// the path.
    /// </summary>
    public static string ID_GAME_MODE_POWER_TRIP_GAME_DESC_EASY1 = "GameMode.PowerTrip.GameDesc.Easy1";
    public static string ID_GAME_MODE_POWER_TRIP_GAME_DESC_EASY3 = "GameMode.PowerTrip.GameDesc.Easy3";
    public static string ID_GAME_MODE_POWER_TRIP_GAME_DESC_EASY5 = "GameMode.PowerTrip.GameDesc.Easy5";

    public static string ID_GAME_MODE_POWER_TRIP_GAME_DESC_MEDIUM1 = "GameMode.PowerTrip.GameDesc.Medium1";
    public static string ID_GAME_MODE_POWER_TRIP_GAME_DESC_MEDIUM3 = "GameMode.PowerTrip.GameDesc.Medium3";
    public static string ID_GAME_MODE_POWER_TRIP_GAME_DESC_MEDIUM5 = "GameMode.PowerTrip.GameDesc.Medium5";

    public static string ID_GAME_MODE_POWER_TRIP_GAME_DESC_HARD1 = "GameMode.PowerTrip.GameDesc.Hard1";
    public static string ID_GAME_MODE_POWER_TRIP_GAME_DESC_HARD3 = "GameMode.PowerTrip.GameDesc.Hard3";
    public static string ID_GAME_MODE_POWER_TRIP_GAME_DESC_HARD5 = "GameMode.PowerTrip.GameDesc.Hard5";

    // GAME
    public static string ID_GAME_ROUND_PANEL_READY = "GameRoundPanel.Ready";
    /// <summary>
    /// RoundX is a single key used for every round number.
    /// </summary>
    public static string ID_GAME_ROUND_PANEL_ROUND_X = "GameRoundPanel.RoundX";

    /// <summary>
    /// Winner and Loser share the GameResult group and differ only in their last segment.
    /// </summary>
    public static string ID_GAME_RESULT_WINNER = "GameResult.Winner";
    public static string ID_GAME_RESULT_LOSER = "GameResult.Loser";

    public static string ID_POST_GAME_PANEL_TILES_PLACED = "PostGamePanel.TilesPlaced";
    public static string ID_POST_GAME_PANEL_TILES_CHANGED = "PostGamePanel.TilesChanged";

    public static string ID_POST_GAME_PANEL_BLOWN_FUSES = "PostGamePanel.BlownFuses";
    public static string ID_POST_GAME_PANEL_MATCHES_MADE = "PostGamePanel.MatchesMade";

    public static string ID_POST_GAME_PANEL_DAMAGE_TAKEN = "PostGamePanel.DamageTaken";
    public static string ID_POST_GAME_PANEL_CLOSE_CALL_WINS = "PostGamePanel.CloseCallWins";
    public static string ID_POST_GAME_PANEL_BLOW_OUT_WINS = "PostGamePanel.BlowOutWins";
    public static string ID_POST_GAME_PANEL_ROUNDS_LOST = "PostGamePanel.RoundsLost";
    public static string ID_POST_GAME_PANEL_ROUNDS_WON = "PostGamePanel.RoundsWon";

    /// <summary>
    /// MatchesMadeDouble, MatchesMadeTriple and MatchesOverkill are separate from the plain
    /// MatchesMade key listed above them.
    /// </summary>
    public static string ID_POST_GAME_PANEL_MATCHES_MADE_DOUBLE = "PostGamePanel.MatchesMadeDouble";
    public static string ID_POST_GAME_PANEL_MATCHES_MADE_TRIPLE = "PostGamePanel.MatchesMadeTriple";
    public static string ID_POST_GAME_PANEL_MATCHES_OVERKILL = "PostGamePanel.MatchesOverkill";
    /// <summary>
    /// The two RoundOver keys name different round endings, one with tiles left and one with no
    /// opponent.
    /// </summary>
    public static string ID_POST_GAME_PANEL_ROUND_OVER_TILES_LEFT = "PostGamePanel.RoundOverTilesLeft";
    public static string ID_POST_GAME_PANEL_ROUND_OVER_NO_OPPONENT = "PostGamePanel.RoundOverNoOpponent";

    /// <summary>
    /// Game.Title is the only key in the Game group.
    /// </summary>
    public static string ID_GAME_TITLE = "Game.Title";

    // HELP SCREENS
    public static string ID_GAME_HINT_TAP_TO_ROTATE = "GameHint.TapToRotate";

    /// <summary>
    /// The welcome help has two pages, numbered 1 and 2.
    /// </summary>
    public static string ID_HELP_WELCOME1 = "Help.Welcome1";
    public static string ID_HELP_WELCOME2 = "Help.Welcome2";

    /// <summary>
    /// The general game-mode help runs through seven numbered pages, GameMode1 to GameMode7.
    /// </summary>
    public static string ID_HELP_GAME_MODE1 = "Help.GameMode1";
    public static string ID_HELP_GAME_MODE2 = "Help.GameMode2";
    public static string ID_HELP_GAME_MODE3 = "Help.GameMode3";
    public static string ID_HELP_GAME_MODE4 = "Help.GameMode4";
    public static string ID_HELP_GAME_MODE5 = "Help.GameMode5";
    public static string ID_HELP_GAME_MODE6 = "Help.GameMode6";
    public static string ID_HELP_GAME_MODE7 = "Help.GameMode7";

    /// <summary>
    /// The PowerTrip help has 15 keys: pages 1 to 12, then 13A and 13B, which share page number 13,
    /// and then 14.
    /// </summary>
    public static string ID_HELP_GAME_MODE_POWER_TRIP1 = "Help.GameMode.PowerTrip1";
    public static string ID_HELP_GAME_MODE_POWER_TRIP2 = "Help.GameMode.PowerTrip2";
    public static string ID_HELP_GAME_MODE_POWER_TRIP3 = "Help.GameMode.PowerTrip3";
    public static string ID_HELP_GAME_MODE_POWER_TRIP4 = "Help.GameMode.PowerTrip4";
    public static string ID_HELP_GAME_MODE_POWER_TRIP5 = "Help.GameMode.PowerTrip5";
    public static string ID_HELP_GAME_MODE_POWER_TRIP6 = "Help.GameMode.PowerTrip6";
    public static string ID_HELP_GAME_MODE_POWER_TRIP7 = "Help.GameMode.PowerTrip7";
    public static string ID_HELP_GAME_MODE_POWER_TRIP8 = "Help.GameMode.PowerTrip8";
    public static string ID_HELP_GAME_MODE_POWER_TRIP9 = "Help.GameMode.PowerTrip9";
    public static string ID_HELP_GAME_MODE_POWER_TRIP10 = "Help.GameMode.PowerTrip10";
    public static string ID_HELP_GAME_MODE_POWER_TRIP11 = "Help.GameMode.PowerTrip11";
    public static string ID_HELP_GAME_MODE_POWER_TRIP12 = "Help.GameMode.PowerTrip12";
    public static string ID_HELP_GAME_MODE_POWER_TRIP13A = "Help.GameMode.PowerTrip13A";
    public static string ID_HELP_GAME_MODE_POWER_TRIP13B = "Help.GameMode.PowerTrip13B";
    public static string ID_HELP_GAME_MODE_POWER_TRIP14 = "Help.GameMode.PowerTrip14";

    /// <summary>
    /// TapToContinue sits directly in the Help group, while Close sits under the longer
    /// Help.GameMode path.
    /// </summary>
    public static string ID_HELP_TAP_TO_CONTINUE = "Help.TapToContinue";
    public static string ID_HELP_GAME_MODE_CLOSE = "Help.GameMode.Close";

    public static string ID_OVERLAY_REFILL_STAMINA = "Overlay.RefillStamina";

}
