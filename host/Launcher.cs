using Jigsaw;
using Tracking;
using UnityEngine;

/// <summary>
/// The engine's part at launch: the boot prefab that Jigsaw.Main.Init loads, handed to the engine
/// stand-in's Resources, then the [RuntimeInitializeOnLoadMethod] methods. The game's classes do the rest.
/// </summary>
public static class Launcher
{
    public static string BOOT_PREFAB_PATH = "Jigsaw/Prefabs/Jigsaw";

    /// <summary>
    /// Builds the boot prefab: AppMain, whose GameMain holds SystemInit, the AudioManager with its four
    /// sources, and the screen-transition and service objects that SystemInit is given.
    /// </summary>
    public static GameObject BuildBootPrefab()
    {
        GameObject boot = GameObject.CreatePrefab("Jigsaw");
        AppMain appMain = boot.AddComponent<AppMain>();
        appMain.GameMain = Child(boot, "GameMain");
        SystemInit systemInit = appMain.GameMain.AddComponent<SystemInit>();

        GameObject audioManager = Child(boot, "AudioManager");
        AudioManager audio = audioManager.AddComponent<AudioManager>();
        audio.MusicTransitionSpeed = 2.0f;
        audio.MusicTransitionInCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        audio.MusicTransitionOutCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
        foreach (string source in new[] { "Music1", "Music2", "SoundEffectsOneShot", "SoundEffects" })
        {
            Child(audioManager, source).AddComponent<AudioSource>();
        }

        systemInit.ScreenTransitionObject = GameObject.CreatePrefab("ScreenTransition");
        systemInit.ScreenTransitionObject.AddComponent<ScreenTransition>();
        systemInit.ScreenTransitionObject.AddComponent<CanvasGroup>();
        systemInit.GoogleAnalytics = Child(boot, "GoogleAnalytics");
        systemInit.GoogleAnalytics.AddComponent<GoogleAnalyticsTracker>();
        systemInit.GameAnalytics = Child(boot, "GameAnalytics");
        systemInit.GameAnalytics.AddComponent<GameAnalyticsTracker>();
        systemInit.SupersonicObject = Child(boot, "Supersonic");
        return boot;
    }

    /// <summary>
    /// Launches the game as the engine does.
    /// </summary>
    public static void Launch()
    {
        Resources.Register(BOOT_PREFAB_PATH, BuildBootPrefab());
        Engine.RunInitializeOnLoadMethods(typeof(AppMain).Assembly);
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }
}
