/*
 * These tests start the game through Launcher and Engine and then check what the first frames set
 * up: saved stamina and the character pair, audio switches and the music cross-fade, ad manager
 * setup and pausing, and tracking events. Each test class inherits GameTest, so every test begins
 * on a new, empty profile folder with a reset engine, and collects the game's log lines. A test
 * may save values before Relaunch so that the launch reads them. StatsTests writes game
 * statistics, saves them, reloads them and checks the totals.
 */
using System.Collections.Generic;
using System.Linq;
using Jigsaw;
using Tracking;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    /// <summary>
    /// A new launch of the game on the profile saved so far.
    /// </summary>
    private static void Relaunch()
    {
        // Clearing the engine and the in-memory game data makes the launch read only what the
        // profile has saved, as a real new start would.
        Engine.Reset();
        GameDataSystem.GetInstance().Reset();
        Launcher.Launch();
        // Launch alone does not finish setup; the ad test shows the "Setting up videos" step
        // happens only on this first frame.
        Engine.Frame();
    }

    [Fact]
    public void FirstStartFillsStaminaAndPicksTwoCharacters()
    {
        Relaunch();
        Assert.Equal(CommonDefines.MAX_STAMINA, GAMEDATA.GETINT(DATA.ID_STAMINA));
        string bottom = GAMEDATA.GETSTRING(DATA.ID_BOTTOM_CHARACTER);
        string top = GAMEDATA.GETSTRING(DATA.ID_TOP_CHARACTER);
        Assert.True(CharacterDataManager.GetInstance().Exists(bottom));
        Assert.True(CharacterDataManager.GetInstance().Exists(top));
        Assert.NotEqual(bottom, top);
        // The base class adds every message that is not an exception to Log, so this checks that
        // initialization ran during launch.
        Assert.Contains("[Default] Power Trip : Initializing game", Log);
    }

    [Fact]
    public void LaterStartKeepsSpentStaminaAndSavedPair()
    {
        Relaunch();
        StatsDataManager stats = StatsDataManager.GetInstance();
        StatsDataGame game = stats.InitGameMode(GAMEMODE.EASY_1);
        game.InitCharacterData("Moss").GamesStarted++;
        game.InitCharacterData("Ember").GamesStarted++;
        stats.SaveData();
        // The first test shows a new profile starts at MAX_STAMINA; saving 0 here checks that a
        // later start does not refill it.
        GAMEDATA.SETINTSAVE(DATA.ID_STAMINA, 0);
        GAMEDATA.SETSTRINGSAVE(DATA.ID_BOTTOM_CHARACTER, "Moss");
        GAMEDATA.SETSTRINGSAVE(DATA.ID_TOP_CHARACTER, "Ember");
        Relaunch();
        Assert.Equal(0, GAMEDATA.GETINT(DATA.ID_STAMINA));
        Assert.Equal("Moss", GAMEDATA.GETSTRING(DATA.ID_BOTTOM_CHARACTER));
        Assert.Equal("Ember", GAMEDATA.GETSTRING(DATA.ID_TOP_CHARACTER));
    }

    /// <summary>
    /// Neither case calls Relaunch before saving, so the saved pair sits on the fresh profile from
    /// the constructor. In ("Frost","Frost") the bottom becomes Ember and the top stays Frost; in
    /// ("Nobody","Frost") only the unknown bottom is replaced.
    /// </summary>
    [Theory]
    [InlineData("Nobody", "Frost")]
    [InlineData("Frost", "Frost")]
    public void UnknownOrDuplicatedCharacterIsReplaced(string bottom, string top)
    {
        GAMEDATA.SETSTRINGSAVE(DATA.ID_BOTTOM_CHARACTER, bottom);
        GAMEDATA.SETSTRINGSAVE(DATA.ID_TOP_CHARACTER, top);
        Relaunch();
        Assert.Equal("Ember", GAMEDATA.GETSTRING(DATA.ID_BOTTOM_CHARACTER));
        Assert.Equal("Frost", GAMEDATA.GETSTRING(DATA.ID_TOP_CHARACTER));
    }

    [Fact]
    public void AudioFollowsSavedSwitches()
    {
        GAMEDATA.SETBOOLSAVE(DATA.ID_SETTING_MUSIC, false);
        Relaunch();
        Assert.False(MELODY.ISMUSICENABLED());
        Assert.True(MELODY.ISSFXENABLED());
        // The source is looked up by its scene path, so the test can read its playing state and
        // clip directly.
        AudioSource sounds = GameObject.Find("Jigsaw/AudioManager/SoundEffects").GetComponent<AudioSource>();
        MELODY.PLAYSFX(AUDIO.SFX_BUTTON_CLICK1);
        Assert.True(sounds.isPlaying);
        Assert.Equal(AUDIO.SFX_BUTTON_CLICK1, sounds.clip.name);
        // Turning effects off must also stop a sound that is already playing, not only block new
        // ones.
        MELODY.ENABLESFX(false);
        Assert.False(sounds.isPlaying);
    }

    [Fact]
    public void MusicCrossFadesOverTheTransition()
    {
        Relaunch();
        AudioSource first = GameObject.Find("Jigsaw/AudioManager/Music1").GetComponent<AudioSource>();
        AudioSource second = GameObject.Find("Jigsaw/AudioManager/Music2").GetComponent<AudioSource>();
        MELODY.PLAYMUSIC(AUDIO.SCR_INTRO);
        Engine.Run(1.0f);
        MELODY.PLAYMUSIC(AUDIO.SCR_CHAR_SELECT);
        // At 0.25 s the old track must still be playing at a partial volume, so the fade is under
        // way. At 0.75 s it must be stopped and the second source at full volume, so the fade ends
        // between those two times.
        Engine.Run(0.25f);
        Assert.True(first.isPlaying);
        Assert.InRange(first.volume, 0.1f, 0.9f);
        Engine.Run(0.5f);
        Assert.False(first.isPlaying);
        Assert.Equal(AUDIO.SCR_CHAR_SELECT, second.clip.name);
        Assert.Equal(1.0f, second.volume, 3);
    }

    /// <summary>
    /// The handler records each callback in order, with a failure as "Failed" and a completion as
    /// its placement name.
    /// </summary>
    private class RecordingVideoHandler : VideoAdHandler
    {
        public readonly List<string> Calls = new List<string>();
        public void HandleAdFailed() { Calls.Add("Failed"); }
        public void HandleAdComplete(string placement) { Calls.Add(placement); }
    }

    [Fact]
    public void StartPauseAndResumeReachTheAdManager()
    {
        Launcher.Launch();
        Assert.DoesNotContain("[Default] AdManager : Setting up videos", Log);
        Engine.Frame();
        Assert.Contains("[Default] AdManager : Setting up videos", Log);
        Engine.ApplicationPause(true);
        Assert.True(AdNetwork.AdNetworkService.IsPaused);
        Engine.ApplicationPause(false);
        Assert.False(AdNetwork.AdNetworkService.IsPaused);

        RecordingVideoHandler handler = new RecordingVideoHandler();
        AdManager.SetVideoHandler(handler);
        // No video is available here, so ShowVideo reports exactly one failure to the handler
        // before it returns.
        Assert.False(AdManager.IsVideoAvailable());
        AdManager.ShowVideo();
        Assert.Equal(new[] { "Failed" }, handler.Calls);
    }

    [Fact]
    public void EventsReachBothTrackingServices()
    {
        Relaunch();
        CANARY.SEND(new GameTypeEvent(GAMEMODE.HARD_5));
        // The same event is formatted differently for each tracker: a slash path with a trailing
        // slash, and colon-separated fields.
        Assert.Equal(new[] { "GameType/Hard-5/" }, GameObject.Find("GoogleAnalytics").GetComponent<GoogleAnalyticsTracker>().Events);
        Assert.Equal(new[] { "GameType:Hard-5" }, GameObject.Find("GameAnalytics").GetComponent<GameAnalyticsTracker>().Events);
    }
}

public class StatsTests : GameTest
{
    /// <summary>
    /// Each game adds one start, one play, the rounds and the seconds to both characters, but
    /// matches only to the bottom one.
    /// </summary>
    private static void RecordGame(string modeID, string bottom, string top, int rounds, int seconds, int bottomMatches)
    {
        StatsDataGame game = StatsDataManager.GetInstance().InitGameMode(modeID);
        foreach (StatsDataCharacter player in new[] { game.InitCharacterData(bottom), game.InitCharacterData(top) })
        {
            player.GamesStarted++;
            player.GamesPlayed++;
            player.RoundsPlayed += rounds;
            player.TimePlayedSeconds += seconds;
        }
        game.InitCharacterData(bottom).Matches += bottomMatches;
    }

    [Fact]
    public void TotalsCountEachGameOnceAndSurviveSaveAndLoad()
    {
        StatsDataManager stats = StatsDataManager.GetInstance();
        stats.LoadData();
        // With no games recorded, the average comes out 0.
        Assert.Equal(0, stats.GetAverageTimePlayed(GAMEMODE.MEDIUM_3));
        RecordGame(GAMEMODE.MEDIUM_3, "Ember", "Frost", 3, 100, 4);
        RecordGame(GAMEMODE.MEDIUM_3, "Ember", "Moss", 2, 50, 1);
        stats.SaveData();
        // Clearing the in-memory data means the next LoadData can only return what SaveData wrote.
        GameDataSystem.GetInstance().Reset();
        stats.LoadData();

        // The two games give four per-character starts, yet the total is 2. Rounds total 3+2=5,
        // time 100+50=150, matches 4+1=5, and the average is 150/2=75.
        Assert.Equal(2, stats.GetTotalGamesStarted());
        Assert.Equal(2, stats.GetTotalGamesPlayed());
        Assert.Equal(5, stats.GetTotalRoundsPlayed());
        Assert.Equal(150, stats.GetTotalTimePlayedSeconds());
        Assert.Equal(5, stats.GetTotalMatches());
        Assert.Equal(75, stats.GetAverageTimePlayed(GAMEMODE.MEDIUM_3));
        Dictionary<string, int> perCharacter = new Dictionary<string, int>();
        stats.GetCharacterGamesPlayedStats(perCharacter);
        Assert.Equal(new Dictionary<string, int> { { "Ember", 2 }, { "Frost", 1 }, { "Moss", 1 } }, perCharacter);
    }
}
