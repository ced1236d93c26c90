using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What every test shares: its own player settings folder, a scene cleared between tests, and the log
/// lines that the game printed.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();

    protected GameTest()
    {
        // Each test plays on its own new profile.
        Environment.SetEnvironmentVariable("JIGSAW_PLAYERPREFS_DIR", Path.Combine(Path.GetTempPath(), "jigsaw-tests", Guid.NewGuid().ToString()));
        Engine.Reset();
        Jigsaw.DebugSystem.GetInstance().Reset();
        Jigsaw.GameDataSystem.GetInstance().Reset();
        Application.RegisterLogCallback((message, stackTrace, type) => Log.Add(message));
    }

    public virtual void Dispose()
    {
        Application.RegisterLogCallback(null);
        Engine.Reset();
    }

    /// <summary>
    /// Creates an inactive scene object, so that its components are set up before Awake, as a scene's are.
    /// </summary>
    protected static GameObject Build(string name, Transform parent = null)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(false);
        if (null != parent)
        {
            gameObject.transform.SetParent(parent);
        }
        return gameObject;
    }
}
