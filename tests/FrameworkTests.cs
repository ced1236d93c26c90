/*
 * Tests the framework services the game is built on: debug logging, saved game data, key
 * generation, object lookup by name, object pooling and touch input. Results come back through the
 * GameTest base's Log list, its Build helper and the simulated Input and Engine. The GameDataTests
 * open the PlayerPrefs JSON file in the folder named by JIGSAW_PLAYERPREFS_DIR. There they check
 * that stored entries hide item IDs and values, and that an entry copied from another item is
 * rejected.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Jigsaw;
using UnityEngine;
using Xunit;

public class DebugTests : GameTest
{
    [Fact]
    public void EachCallPrintsOneLineOnItsChannel()
    {
        // Each call adds exactly one line, prefixed by its channel in brackets, with format
        // arguments filling {0}. The true ASSERT prints nothing.
        DEBUG.LOG("Hello {0}", 1);
        DEBUG.LOGC(LOGC.NET, "Lost {0}", 3);
        DEBUG.ASSERT(true, "never shown");
        DEBUG.ASSERT(false, "Broken {0}", "rule");
        DEBUG.FAIL("Gone");
        Assert.Equal(new[] { "[Default] Hello 1", "[Net] Lost 3", "[Assert] Broken rule", "[Fail] Gone" }, Log);
    }

    [Fact]
    public void DisabledOrUnknownChannelPrintsNothing()
    {
        // A channel switched off, an unknown channel name and a disabled system each print
        // nothing.
        DebugSystem.GetInstance().SetChannelEnabled(LOGC.NET, false);
        DEBUG.LOGC(LOGC.NET, "Lost");
        DEBUG.LOGC("NoSuchChannel", "Lost");
        DebugSystem.GetInstance().SetEnabled(false);
        DEBUG.LOG("Hello");
        Assert.Empty(Log);
    }

    [Fact]
    public void TimeStampGoesBetweenChannelAndText()
    {
        DebugSystem.GetInstance().SetLogTimeStampsEnabled(true);
        DEBUG.LOG("Hello");
        // The stamp is a four-digit year followed by five two-digit fields, all joined by dashes.
        Assert.Matches(new Regex(@"^\[Default\] \d{4}-\d{2}-\d{2}-\d{2}-\d{2}-\d{2} Hello$"), Log.Single());
    }
}

public class GameDataTests : GameTest
{
    [Fact]
    public void SavedValuesReadBackAfterReset()
    {
        GAMEDATA.SETINTSAVE(DATA.ID_STAMINA, 7);
        GAMEDATA.SETSTRINGSAVE(DATA.ID_TOP_CHARACTER, "Secret Name");
        GAMEDATA.SETBOOLSAVE(DATA.ID_SETTING_MUSIC, false);
        GameDataSystem.GetInstance().Reset();
        Assert.Equal(7, GAMEDATA.GETINT(DATA.ID_STAMINA));
        Assert.Equal("Secret Name", GAMEDATA.GETSTRING(DATA.ID_TOP_CHARACTER));
        Assert.False(GAMEDATA.GETBOOL(DATA.ID_SETTING_MUSIC));
        // The stored file contains neither the plain string value nor the item's ID.
        string prefsFile = System.IO.File.ReadAllText(System.IO.Path.Combine(System.Environment.GetEnvironmentVariable("JIGSAW_PLAYERPREFS_DIR"), "PlayerPrefs.json"));
        Assert.DoesNotContain("Secret Name", prefsFile);
        Assert.DoesNotContain(DATA.ID_TOP_CHARACTER, prefsFile);
    }

    [Fact]
    public void SetWithoutSaveIsGoneAfterReset()
    {
        GAMEDATA.SETINTSAVE(DATA.ID_GAME_WINS, 3);
        // SETINT changes only the value in memory, so after Reset the last saved 3 comes back.
        GAMEDATA.SETINT(DATA.ID_GAME_WINS, 5);
        Assert.Equal(5, GAMEDATA.GETINT(DATA.ID_GAME_WINS));
        GameDataSystem.GetInstance().Reset();
        Assert.Equal(3, GAMEDATA.GETINT(DATA.ID_GAME_WINS));
    }

    [Fact]
    public void AlteredEntryReadsBackAsDefault()
    {
        GAMEDATA.SETINTSAVE(DATA.ID_STAMINA, 7);
        GAMEDATA.SETINTSAVE(DATA.ID_GAME_WINS, 4);
        // Each item's stored key is found by saving a new value and seeing which file entry
        // changes.
        string staminaKey = PrefsKeyOf(() => GAMEDATA.SETINTSAVE(DATA.ID_STAMINA, 8));
        string winsKey = PrefsKeyOf(() => GAMEDATA.SETINTSAVE(DATA.ID_GAME_WINS, 5));
        // Another item's entry copied over this one does not pass its check value.
        PlayerPrefs.SetString(staminaKey, PlayerPrefs.GetString(winsKey));
        GameDataSystem.GetInstance().Reset();
        // The stamina entry now holds the wins entry's text, which fails stamina's check. Stamina
        // therefore reads its default 0, while wins keeps 5.
        Assert.Equal(0, GAMEDATA.GETINT(DATA.ID_STAMINA));
        Assert.Equal(5, GAMEDATA.GETINT(DATA.ID_GAME_WINS));
    }

    [Fact]
    public void FloatDefaultReadsTheSameWhereCommaIsTheDecimalSeparator()
    {
        GameDataSystem data = GameDataSystem.GetInstance();
        // Appends a float item with the default "0.5" and registers it while the current culture
        // is de-DE. That culture uses the comma as its decimal separator, yet the value must still
        // read 0.5. The finally block restores the culture for other tests.
        data.AddItem(new GameDataItem());
        int index = data.GetDataItemCount() - 1;
        data.SetItemType(index, GameDataItemType.Type_Float);
        data.SetItemDefaultValue(index, "0.5");
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            data.RegisterMainData();
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal(0.5f, GAMEDATA.GETFLOAT(data.GetItemID(index)));
    }

    [Fact]
    public void UnknownOrMistypedIdAssertsAndGivesDefault()
    {
        // An unknown ID gives 0, and reading an int item as a string gives empty. Each of the two
        // reads logs one [Assert] line.
        Assert.Equal(0, GAMEDATA.GETINT("NoSuchID"));
        Assert.Equal(string.Empty, GAMEDATA.GETSTRING(DATA.ID_STAMINA));
        Assert.Equal(2, Log.Count(line => line.StartsWith("[Assert]")));
    }

    /// <summary>
    /// Reads the JSON file before and after the write and returns the one key whose value is new or
    /// changed. Single throws if the write changed no key or more than one.
    /// </summary>
    private static string PrefsKeyOf(System.Action write)
    {
        string file = System.IO.Path.Combine(System.Environment.GetEnvironmentVariable("JIGSAW_PLAYERPREFS_DIR"), "PlayerPrefs.json");
        var before = System.Text.Json.JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, string>>(System.IO.File.ReadAllText(file));
        write();
        var after = System.Text.Json.JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, string>>(System.IO.File.ReadAllText(file));
        return after.Single(pair => !before.ContainsKey(pair.Key) || before[pair.Key] != pair.Value).Key;
    }
}

public class KeyGeneratorTests
{
    [Fact]
    public void NewKeyDiffersFromOldAndFitsLength()
    {
        // The new key must differ from "old" and have the length given by the second argument, 3.
        string key = KeyGenerator.GenerateKey("old", 3, 4);
        Assert.NotEqual("old", key);
        Assert.Equal(3, key.Length);
    }
}

public class SceneObjectTests : GameTest
{
    private class Panel : Jigsaw.GameObjectBase
    {
    }

    [Fact]
    public void GobberFindsObjectByNameUntilDestroyed()
    {
        // GOBBER.GET returns the active GameObjectBase found under the object's name, and null
        // once the object is destroyed.
        GameObject panelObject = Build("Panel_Test");
        Panel panel = panelObject.AddComponent<Panel>();
        panelObject.SetActive(true);
        Assert.Same(panel, GOBBER.GET("Panel_Test"));
        Object.DestroyImmediate(panelObject);
        Assert.Null(GOBBER.GET("Panel_Test"));
    }

    [Fact]
    public void PoolHandsOutInactiveCopiesUntilUsedUp()
    {
        GameObject effect = GameObject.CreatePrefab("Effect");
        GameObject poolObject = Build("Pools");
        ObjectPoolManager pools = poolObject.AddComponent<ObjectPoolManager>();
        // The pool holds two copies, and created copies come out inactive. With both copies taken
        // and activated, a third CREATE gives null. RETURN frees the first, and the next CREATE
        // hands that same object back. An unknown pool ID gives null.
        pools.ObjectPoolItems.Add(new ObjectPool { ID = "Effect", BaseObject = effect, PoolSize = 2 });
        poolObject.SetActive(true);
        GameObject first = POOLBOY.CREATE("Effect");
        Assert.False(first.activeSelf);
        first.SetActive(true);
        GameObject second = POOLBOY.CREATE("Effect");
        second.SetActive(true);
        Assert.NotSame(first, second);
        Assert.Null(POOLBOY.CREATE("Effect"));
        POOLBOY.RETURN(first);
        Assert.Same(first, POOLBOY.CREATE("Effect"));
        Assert.Null(POOLBOY.CREATE("NoSuchPool"));
    }
}

public class InputTests : GameTest
{
    private class RecordingControl : Control
    {
        public readonly System.Collections.Generic.List<string> Calls = new System.Collections.Generic.List<string>();
        public override void HandlePress(Vector3 screenPos) { Calls.Add("Press"); }
        public override void HandleMove(Vector3 screenPos) { Calls.Add("Move"); }
        public override void HandleExit() { Calls.Add("Exit"); }
        public override void HandleEnter() { Calls.Add("Enter"); }
        public override void HandleRelease() { Calls.Add("Release"); }
    }

    /// <summary>
    /// Sends one touch of finger 1 in the given phase, then runs a frame so that InputSystem
    /// handles it.
    /// </summary>
    private static void Touch(TouchPhase phase, float x, float y)
    {
        Input.SetTouches(new Touch { fingerId = 1, phase = phase, position = new Vector2(x, y) });
        Engine.Frame();
    }

    [Fact]
    public void TouchReachesControlUnderIt()
    {
        GameObject inputObject = Build("Input");
        inputObject.AddComponent<InputSystem>();
        inputObject.SetActive(true);
        GameObject button = Build("Button");
        button.transform.position = new Vector3(100, 100, 0);
        button.AddComponent<BoxCollider>().size = new Vector3(50, 50, 1);
        RecordingControl control = button.AddComponent<RecordingControl>();
        button.SetActive(true);

        // Before INPUT.ENABLE, the first press records nothing. Next comes a press at (110, 90),
        // inside the 50-wide box at (100, 100). A move to (300, 300) records Move and Exit, and
        // the end records Release. The press after DISABLE is ignored, which leaves the seven
        // listed calls.
        Touch(TouchPhase.Began, 100, 100);
        INPUT.ENABLE();
        Touch(TouchPhase.Began, 110, 90);
        Touch(TouchPhase.Moved, 300, 300);
        Touch(TouchPhase.Ended, 300, 300);
        // A touch the system cancels lets go of the control, so the finger can press it again
        Touch(TouchPhase.Began, 100, 100);
        Touch(TouchPhase.Canceled, 100, 100);
        Touch(TouchPhase.Began, 100, 100);
        INPUT.DISABLE();
        Touch(TouchPhase.Began, 100, 100);
        Assert.Equal(new[] { "Press", "Move", "Exit", "Release", "Press", "Release", "Press" }, control.Calls);
    }
}
