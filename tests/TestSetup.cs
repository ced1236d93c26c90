using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What every test shares: its own player settings folder, a scene cleared between tests, and the log
/// lines that the game printed.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();

    /// <summary>
    /// The exceptions that the game's scripts threw, which the engine logs and goes on; a test that
    /// expects one clears them.
    /// </summary>
    protected readonly List<string> Exceptions = new List<string>();

    static GameTest()
    {
        // The engine assets that the character data names, there from launch
        foreach (string particle in new[] { "PowerTrip/Particles/CharacterParticle1", "PowerTrip/Particles/CharacterParticle2" })
        {
            Resources.Register(particle, Prefab(particle, typeof(ParticleSystem)));
        }
    }

    /// <summary>
    /// An engine asset: a prefab with the components, outside the scene.
    /// </summary>
    protected static GameObject Prefab(string name, params Type[] components)
    {
        GameObject prefab = GameObject.CreatePrefab(name);
        foreach (Type type in components)
        {
            prefab.AddComponent(type);
        }
        return prefab;
    }

    protected GameTest()
    {
        // Each test plays on its own new profile.
        Environment.SetEnvironmentVariable("JIGSAW_PLAYERPREFS_DIR", Path.Combine(Path.GetTempPath(), "jigsaw-tests", Guid.NewGuid().ToString()));
        Engine.Reset();
        Jigsaw.DebugSystem.GetInstance().Reset();
        Jigsaw.GameDataSystem.GetInstance().Reset();
        Application.RegisterLogCallback((message, stackTrace, type) =>
        {
            if (LogType.Exception == type)
            {
                Exceptions.Add(message + "\n" + stackTrace);
            }
            else
            {
                Log.Add(message);
            }
        });
    }

    public virtual void Dispose()
    {
        Application.RegisterLogCallback(null);
        Engine.Reset();
        Xunit.Assert.Empty(Exceptions);
    }

    private readonly List<GameObject> mRoots = new List<GameObject>();

    /// <summary>
    /// Finds or creates the scene object at the path, with the components, as a scene holds it; the
    /// roots stay inactive until StartScene.
    /// </summary>
    protected GameObject Make(string path, params Type[] components)
    {
        GameObject current = null;
        foreach (string part in path.Split('/'))
        {
            Transform found = (null == current) ? mRoots.Select(root => root.transform).FirstOrDefault(root => root.name == part) : current.transform.FindChild(part);
            if (null == found)
            {
                GameObject created = (null == current) ? Build(part) : new GameObject(part);
                if (null == current)
                {
                    mRoots.Add(created);
                }
                else
                {
                    created.transform.SetParent(current.transform);
                }
                found = created.transform;
            }
            current = found.gameObject;
        }
        foreach (Type type in components)
        {
            current.AddComponent(type);
        }
        return current;
    }

    protected T Make<T>(string path) where T : Component
    {
        GameObject gameObject = Make(path);
        return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Turns the other toggles off when one turns on, as a toggle group does.
    /// </summary>
    protected static void Group(params UnityEngine.UI.Toggle[] toggles)
    {
        foreach (UnityEngine.UI.Toggle toggle in toggles)
        {
            toggle.onValueChanged.AddListener(on =>
            {
                foreach (UnityEngine.UI.Toggle other in toggles.Where(other => on && other != toggle))
                {
                    other.isOn = false;
                }
            });
        }
    }

    /// <summary>
    /// Gives every animation speed of the scene a value above 0 and every empty tuning curve a rise
    /// from 0 to 1, as the scene's tuning does, then loads the scene: all of its objects active,
    /// then awake.
    /// </summary>
    protected void StartScene()
    {
        foreach (Component component in mRoots.SelectMany(root => root.GetComponentsInChildren<Component>(true)))
        {
            Tune(component, false);
        }
        Engine.StartScene(mRoots.ToArray());
        mRoots.Clear();
    }

    private static void Tune(object target, bool isTuningData)
    {
        foreach (FieldInfo field in target.GetType().GetFields())
        {
            object value = field.GetValue(target);
            if (typeof(float) == field.FieldType && field.Name.Contains("Speed") && 0 == (float)value)
            {
                field.SetValue(target, 10.0f);
            }
            else if (isTuningData && value is AnimationCurve && 0 == ((AnimationCurve)value).keys.Count)
            {
                field.SetValue(target, new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));
            }
            else if (null != value && field.FieldType.IsClass && field.FieldType.IsSerializable && !(value is string) && !(value is UnityEngine.Object) && !(value is System.Collections.IEnumerable))
            {
                Tune(value, true);
            }
        }
    }

    /// <summary>
    /// Runs frames, tapping the screen now and then, until the condition holds.
    /// </summary>
    protected static bool TapUntil(Func<bool> condition, float maxSeconds = 120.0f)
    {
        for (int frame = 0; frame < maxSeconds * 60 && !condition(); frame++)
        {
            if (0 == frame % 30)
            {
                Input.SetMouseButtonDown(0);
            }
            Engine.Frame();
        }
        return condition();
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
