/*
 * Covers side systems of the engine in three test classes. NetworkTests starts a server with a
 * recording dispatcher, sends typed messages through NETMAN and checks that they arrive intact. It
 * also checks that a message carrying a refused type is dropped with a logged exception, and that
 * a client on a port without a server never connects. ExtrasTests works in a fresh temp folder per
 * test to load an asset bundle named by a manifest, write numbered screenshots on F3, and play
 * audio previews. MonkeyTests redirects console output to count the presses the random testers
 * print, and checks that one script error stops them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorriLia.UI.Test;
using Jigsaw;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class NetworkTests : GameTest
{
    [Serializable]
    private class ChatMessage : NetworkMessageData
    {
        public string Text;
        public object Extra;
    }

    [Serializable]
    private class MoveMessage : NetworkMessageData
    {
        public int Row;
        public List<int> Cards;
    }

    /// <summary>
    /// Records each delivered message's data in arrival order. It accepts only message version 1.
    /// </summary>
    private class Dispatcher : NetworkMessageDispatcher
    {
        public readonly List<NetworkMessageData> Received = new List<NetworkMessageData>();

        public override bool ConfirmMessageVersionValid(int messageVersion)
        {
            return 1 == messageVersion;
        }

        public override IEnumerator HandleMessage(NetworkMessage networkMessage, NetworkMessageInfo senderInfo)
        {
            // The handler finishes at once, so the test reads Received right after SEND returns.
            Received.Add(networkMessage.GetData());
            yield break;
        }
    }

    [Fact]
    public void ServerDeliversMessagesRefusesForeignValueTypesAndClientWithoutServerFails()
    {
        Resources.Register("Jigsaw/Network/NetworkManager", Prefab("NetworkManager", typeof(NetworkView), typeof(NetworkManager)));
        Dispatcher dispatcher = new Dispatcher();
        NETMAN.INIT(dispatcher);
        NETMAN.CONNECT_SERVER(2, NetworkSystem.GetInstance().GetServerPort(), false);
        // Connecting is reported at once; the connection counts as made only after one frame.
        Assert.True(NETMAN.IS_CONNECTING());
        Engine.Frame();
        Assert.True(NETMAN.IS_CONNECTED());

        // Both sends reach the dispatcher in order. The tuple check shows that Text and MessageID
        // survive and that the unset Extra comes back null.
        NETMAN.SEND(RPCMode.All, new ChatMessage { Text = "Hello", MessageID = 7 });
        NETMAN.SEND(RPCMode.All, new MoveMessage { Row = 2, Cards = new List<int> { 4, 1 } });
        ChatMessage chat = Assert.IsType<ChatMessage>(dispatcher.Received[0]);
        Assert.Equal(("Hello", 7, null), (chat.Text, chat.MessageID, chat.Extra));
        MoveMessage move = Assert.IsType<MoveMessage>(dispatcher.Received[1]);
        Assert.Equal(2, move.Row);
        Assert.Equal(new[] { 4, 1 }, move.Cards);

        // A value of a type outside the scripts and plain data does not pass the binder
        NETMAN.SEND(RPCMode.All, new ChatMessage { Text = "Hello", Extra = new Version(1, 0) });
        // The count stays at 2 because the refused message is never delivered.
        Assert.Equal(2, dispatcher.Received.Count);
        Assert.Contains(Exceptions, exception => exception.Contains("Type not allowed in network message: System.Version"));
        Exceptions.Clear();

        NETMAN.DISCONNECT();
        // After DISCONNECT, a client aimed one port above the server port is neither connecting
        // nor connected after two frames.
        NETMAN.CONNECT_CLIENT("localhost", NetworkSystem.GetInstance().GetServerPort() + 1);
        Engine.Frame();
        Engine.Frame();
        Assert.False(NETMAN.IS_CONNECTING());
        Assert.False(NETMAN.IS_CONNECTED());
    }
}

public class ExtrasTests : GameTest
{
    /// <summary>
    /// xUnit makes a new instance per test, so this GUID-named folder, created in the constructor,
    /// gives each test its own files.
    /// </summary>
    private readonly string mFolder = Path.Combine(Path.GetTempPath(), "jigsaw-tests", Guid.NewGuid().ToString());

    public ExtrasTests()
    {
        Directory.CreateDirectory(mFolder);
    }

    [Fact]
    public void BundleLoadsAfterTheManifestNamesItsVersion()
    {
        // A build for neither Android nor iOS reads the pc folder
        Directory.CreateDirectory(Path.Combine(mFolder, "pc"));
        // The manifest lists the news bundle at version 1. The bundle file only has to exist in
        // the pc folder.
        File.WriteAllText(Path.Combine(mFolder, "pc", "MasterManifest.txt"), "news:1;");
        File.WriteAllText(Path.Combine(mFolder, "pc", BUNDLE.NEWS), "bundle");
        GameObject bundles = Build("BundleManager");
        BundleManager bundleManager = bundles.AddComponent<BundleManager>();
        bundleManager.AssetLocation = "file://" + mFolder;
        bundles.SetActive(true);

        // Once the manifest is read, the bundle is neither available nor latest. StartLoadData
        // plus one frame makes it both, and the loaded asset carries the bundle's name.
        bundleManager.RefreshManifest();
        Engine.Frame();
        Assert.False(bundleManager.IsDataAvailable(BUNDLE.NEWS));
        Assert.False(bundleManager.IsDataLatest(BUNDLE.NEWS));
        bundleManager.StartLoadData(BUNDLE.NEWS);
        Engine.Frame();
        Assert.True(bundleManager.IsDataAvailable(BUNDLE.NEWS));
        Assert.True(bundleManager.IsDataLatest(BUNDLE.NEWS));
        Assert.Equal(BUNDLE.NEWS, bundleManager.GetData(BUNDLE.NEWS).name);
    }

    [Fact]
    public void EachF3WritesTheNextNumberedScreenshotWhileActive()
    {
        GameObject shots = Build("ScreenShots");
        ScreenShotTaker taker = shots.AddComponent<ScreenShotTaker>();
        taker.IsActive = true;
        taker.ScreenShotName = Path.Combine(mFolder, "shot");
        shots.SetActive(true);
        // Three F3 presses, each followed by two frames. The first two presses come while active
        // and the third with IsActive false, so only shot_000 and shot_001 are written, numbered
        // from zero.
        for (int press = 0; press < 3; press++)
        {
            taker.IsActive = press < 2;
            Input.SetKeyDown("f3");
            Engine.Frame();
            Engine.Frame();
        }
        Assert.Equal(new[] { "shot_000.png", "shot_001.png" }, Directory.GetFiles(mFolder).Select(Path.GetFileName).OrderBy(name => name));
        Assert.Equal(0x89, File.ReadAllBytes(Path.Combine(mFolder, "shot_000.png"))[0]);
    }

    [Fact]
    public void AudioPreviewReplacesTheLastAndGoesAwayOncePlayed()
    {
        Resources.Register("Jigsaw/Prefabs/AudioTester", Prefab("AudioTester", typeof(AudioSource), typeof(AudioTester)));
        // The second Play replaces the first. One AudioTester remains, holding the second clip and
        // playing it.
        AudioTester.Play(new AudioClip { name = "First" }, 0.5f);
        AudioTester.Play(new AudioClip { name = "Second" }, 1.0f);
        AudioSource source = Object.FindObjectsOfType(typeof(AudioTester)).Cast<AudioTester>().Single().GetComponent<AudioSource>();
        Assert.Equal("Second", source.clip.name);
        Assert.True(source.isPlaying);
        // Check keeps the tester while its clip plays. After the engine has run 1.5, Check removes
        // the object.
        AudioTester.Check();
        Assert.NotNull(GameObject.Find("AudioTester"));
        Engine.Run(1.5f);
        AudioTester.Check();
        Assert.Null(GameObject.Find("AudioTester"));
    }
}

/// <summary>
/// The monkeys print each press; an error logged by any script stops them for good.
/// </summary>
public class MonkeyTests : MatchTest
{
    /// <summary>
    /// Throws once on the first Update after Fail is set, then clears Fail, so exactly one error is
    /// logged.
    /// </summary>
    private class Faulty : MonoBehaviour
    {
        public bool Fail;

        void Update()
        {
            if (Fail)
            {
                Fail = false;
                throw new InvalidOperationException("Broken");
            }
        }
    }

    /// <summary>
    /// Console output is captured here for the life of the test; Dispose restores the original
    /// writer before the base cleanup.
    /// </summary>
    private readonly StringWriter mOutput = new StringWriter();
    private readonly TextWriter mConsole = Console.Out;

    public MonkeyTests()
    {
        Console.SetOut(mOutput);
    }

    public override void Dispose()
    {
        Console.SetOut(mConsole);
        base.Dispose();
    }

    /// <summary>
    /// Counts the output lines that contain the given text. For example, "Testing Button" matches
    /// each button press the UGUI monkey prints.
    /// </summary>
    private int CountPresses(string press)
    {
        return mOutput.ToString().Split('\n').Count(line => line.Contains(press));
    }

    /// <summary>
    /// Lets the monkey play until the condition holds, then breaks a script: the presses stop.
    /// </summary>
    private void RunUntilBrokenAndAfter(Func<int> presses, Func<bool> played)
    {
        Faulty faulty = Make<Faulty>("Faulty");
        StartScene();
        // Waits up to 120 for at least one press and for the played condition.
        Assert.True(RunUntil(() => 0 < presses() && played(), 120));
        faulty.Fail = true;
        Engine.Frame();
        // The press count taken right after the error frame must still hold 10 later, so no press
        // is printed once the error is logged.
        int pressesAtError = presses();
        RunUntil(() => false, 10);
        Assert.Equal(pressesAtError, presses());
    }

    [Fact]
    public void UguiMonkeyPressesButtonsAndTogglesUntilAnError()
    {
        int clicks = 0;
        // Graphics at the scene root under the button and the toggle are hit first, and passed over
        Make("Backdrop", typeof(Image));
        // Badge is placed at the toggle's position, (10, 10, 0).
        Make("Badge", typeof(Image)).transform.position = new Vector3(10, 10, 0);
        Button button = Make("Canvas/Button_Test", typeof(Image)).AddComponent<Button>();
        button.onClick.AddListener(() => clicks++);
        Toggle toggle = Make("Canvas/Toggle_Test", typeof(Image)).AddComponent<Toggle>();
        toggle.transform.position = new Vector3(10, 10, 0);
        int toggles = 0;
        toggle.onValueChanged.AddListener(on => toggles++);
        Make<UGUIMonkey>("Monkey").m_testsPerSecond = 10;
        RunUntilBrokenAndAfter(() => CountPresses("Testing Button"), () => 0 < clicks && 0 < toggles);
    }

    [Fact]
    public void InGameMonkeyTapsAndDragsCardsUntilAnError()
    {
        BuildMatch(GAMEMODE.EASY_1);
        Make<PowerTripInGameMonkey>("Monkey").m_testsPerSecond = 10;
        // Sums taps and drags. Play counts as done only once the output reports a card over a
        // tile.
        RunUntilBrokenAndAfter(() => CountPresses("Tapping Gamecard") + CountPresses("Moving Gamecard"), () => mOutput.ToString().Contains("GameCard is over Tile"));
    }
}
