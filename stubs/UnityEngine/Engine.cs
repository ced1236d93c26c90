// Stand-in for the game engine's player loop: the scene registry, the lifecycle messages (Awake,
// OnEnable, Start, Update, OnDestroy, OnApplicationPause), coroutines, simulated time, the input of a
// frame, and Instantiate's deep copy. The start (host/) and the tests drive it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The frame driver: what the engine does between the game's scripts.
    /// </summary>
    public static class Engine
    {
        private static List<GameObject> mObjects = new List<GameObject>();
        private static List<Object> mPendingDestroy = new List<Object>();
        private static bool mInFrame;
        internal static List<Action> mNextFrame = new List<Action>();

        internal static void Register(GameObject gameObject)
        {
            mObjects.Add(gameObject);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return mObjects.Where(o => o.InScene).ToList();
        }

        /// <summary>
        /// Calls the [RuntimeInitializeOnLoadMethod] methods of the given assemblies, as the engine does at launch.
        /// </summary>
        public static void RunInitializeOnLoadMethods(params Assembly[] assemblies)
        {
            foreach (MethodInfo method in assemblies.SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)))
            {
                method.Invoke(null, null);
            }
        }

        /// <summary>
        /// Activates the root objects of a scene together, then wakes them: every object of the scene
        /// is active, and can be found, before the first Awake.
        /// </summary>
        public static void StartScene(params GameObject[] roots)
        {
            foreach (GameObject root in roots)
            {
                root.mActiveSelf = true;
            }
            foreach (GameObject root in roots)
            {
                Activate(root);
            }
        }

        /// <summary>
        /// Runs one frame: Start for new components, Update, coroutines, then the deferred destroys.
        /// </summary>
        public static void Frame(float deltaTime = 1.0f / 60.0f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            mInFrame = true;
            try
            {
                List<Action> pending = mNextFrame.ToList();
                mNextFrame.Clear();
                pending.ForEach(action => action());
                List<Behaviour> behaviours = LiveBehaviours();
                foreach (Behaviour behaviour in behaviours.Where(b => !b.mStarted))
                {
                    if (IsRunnable(behaviour) && !behaviour.mStarted)
                    {
                        behaviour.mStarted = true;
                        SendMessage(behaviour, "Start");
                    }
                }
                foreach (Behaviour behaviour in behaviours)
                {
                    if (IsRunnable(behaviour) && behaviour.mStarted)
                    {
                        SendMessage(behaviour, "Update");
                    }
                }
                foreach (MonoBehaviour behaviour in behaviours.OfType<MonoBehaviour>())
                {
                    foreach (Coroutine coroutine in behaviour.mCoroutines.ToList())
                    {
                        coroutine.Resume();
                    }
                    behaviour.mCoroutines.RemoveAll(c => c.mDone);
                }
            }
            finally
            {
                mInFrame = false;
                Input.ClearFrame();
            }
            foreach (Object obj in mPendingDestroy.ToList())
            {
                DestroyNow(obj);
            }
            mPendingDestroy.Clear();
        }

        /// <summary>
        /// Runs frames for the given simulated time.
        /// </summary>
        public static void Run(float seconds, float deltaTime = 1.0f / 60.0f)
        {
            for (float elapsed = 0; elapsed < seconds; elapsed += deltaTime)
            {
                Frame(deltaTime);
            }
        }

        /// <summary>
        /// Runs frames until the condition holds or the simulated time runs out; true if it held.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 120.0f, float deltaTime = 1.0f / 60.0f)
        {
            for (float elapsed = 0; elapsed < maxSeconds && !condition(); elapsed += deltaTime)
            {
                Frame(deltaTime);
            }
            return condition();
        }

        /// <summary>
        /// Sends OnApplicationPause to every active component, as the device does on leaving or returning to the app.
        /// </summary>
        public static void ApplicationPause(bool isPaused)
        {
            foreach (Behaviour behaviour in LiveBehaviours().Where(IsRunnable))
            {
                SendMessage(behaviour, "OnApplicationPause", isPaused);
            }
        }

        /// <summary>
        /// Sends a message to every active component of the scene (the engine's network callbacks).
        /// </summary>
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (Behaviour behaviour in LiveBehaviours().Where(b => b.gameObject.activeInHierarchy))
            {
                SendMessage(behaviour, message, args);
            }
        }

        /// <summary>
        /// Destroys every object of the scene, kept ones too: a fresh launch for the next test.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in SceneObjects().Where(o => null == o.transform.parent))
            {
                DestroyNow(gameObject);
            }
            mObjects.RemoveAll(o => o.mDestroyed);
            Input.ClearFrame();
            Resources.UnloadData();
            SceneManagement.SceneManager.LoadedScene = null;
        }

        private static List<Behaviour> LiveBehaviours()
        {
            return SceneObjects().SelectMany(o => o.mComponents.OfType<Behaviour>()).ToList();
        }

        private static bool IsRunnable(Behaviour behaviour)
        {
            return Object.IsAlive(behaviour) && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static void Activate(GameObject gameObject)
        {
            if (!gameObject.InScene)
            {
                return;
            }
            foreach (Component component in gameObject.mComponents.ToList())
            {
                Awaken(component);
            }
            foreach (Transform child in gameObject.transform.mChildren.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Awaken(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            if (null == behaviour || !Object.IsAlive(component))
            {
                return;
            }
            if (!behaviour.mAwoken)
            {
                behaviour.mAwoken = true;
                SendMessage(behaviour, "Awake");
            }
            if (behaviour.enabled && Object.IsAlive(behaviour) && behaviour.gameObject.activeInHierarchy)
            {
                SendMessage(behaviour, "OnEnable");
            }
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if (mInFrame && !immediate)
            {
                mPendingDestroy.Add(obj);
            }
            else
            {
                DestroyNow(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            GameObject gameObject = obj as GameObject;
            if (null == gameObject)
            {
                Component component = (Component)obj;
                if (component is MonoBehaviour)
                {
                    ((MonoBehaviour)component).StopAllCoroutinesInternal();
                }
                if (component is Behaviour && ((Behaviour)component).mAwoken)
                {
                    // Only OnDestroy is sent, and only to awoken behaviours; Unity also sends
                    // OnDisable first to an enabled behaviour on an active object, and this stub
                    // never sends OnDisable.
                    SendMessage((Behaviour)component, "OnDestroy");
                }
                component.mDestroyed = true;
                component.gameObject.mComponents.Remove(component);
                return;
            }
            foreach (Transform child in gameObject.transform.mChildren.ToList())
            {
                DestroyNow(child.gameObject);
            }
            foreach (Component component in gameObject.mComponents.ToList())
            {
                if (!(component is Transform))
                {
                    DestroyNow(component);
                }
            }
            if (null != gameObject.transform.mParent)
            {
                gameObject.transform.mParent.mChildren.Remove(gameObject.transform);
            }
            gameObject.transform.mDestroyed = true;
            gameObject.mDestroyed = true;
            mObjects.Remove(gameObject);
        }

        /// <summary>
        /// Destroys the scene's roots that DontDestroyOnLoad did not keep (a scene load).
        /// </summary>
        internal static void UnloadScene()
        {
            foreach (GameObject gameObject in SceneObjects().Where(o => null == o.transform.parent && !o.mKeptOnLoad))
            {
                DestroyNow(gameObject);
            }
        }

        /// <summary>
        /// An exception thrown by a script is logged, as the engine does, and the frame goes on.
        /// </summary>
        internal static void LogException(Exception exception)
        {
            Console.WriteLine(exception);
            Application.SendLog(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace);
        }

        private static readonly Dictionary<string, MethodInfo> mMethods = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// Calls a message method by name, the most derived declaration, private ones in base classes too.
        /// </summary>
        internal static void SendMessage(Behaviour target, string message, params object[] args)
        {
            string key = target.GetType().FullName + ":" + message;
            MethodInfo method;
            if (!mMethods.TryGetValue(key, out method))
            {
                for (Type type = target.GetType(); null != type && null == method; type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= args.Length);
                }
                mMethods[key] = method;
            }
            if (null == method)
            {
                return;
            }
            object result;
            try
            {
                result = method.Invoke(target, args.Take(method.GetParameters().Length).ToArray());
            }
            catch (TargetInvocationException exception)
            {
                LogException(exception.InnerException);
                return;
            }
            if (result is IEnumerator && target is MonoBehaviour)
            {
                ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
            }
        }
    }

    /// <summary>
    /// Simulated time: each frame of the frame driver advances it.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// In this stub the elapsed time is an internal field that scripts cannot read, unlike
        /// Unity, where Time.time is a public read-only property.
        /// </summary>
        internal static float time;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        private Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        private MonoBehaviour mOwner;
        private float mWaitUntil = -1;
        private Coroutine mWaitFor;
        private int mSteppedFrame = -1;
        internal bool mDone;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            mOwner = owner;
            mStack.Push(routine);
        }

        internal void Resume()
        {
            if (mDone || mSteppedFrame == Time.frameCount || Time.time < mWaitUntil || (null != mWaitFor && !mWaitFor.mDone))
            {
                return;
            }
            Step();
        }

        internal void Step()
        {
            mWaitUntil = -1;
            mWaitFor = null;
            mSteppedFrame = Time.frameCount;
            while (!mDone && 0 < mStack.Count)
            {
                if (!Object.IsAlive(mOwner) || !mOwner.gameObject.activeInHierarchy)
                {
                    mDone = true;
                    return;
                }
                IEnumerator routine = mStack.Peek();
                bool running;
                try
                {
                    running = routine.MoveNext();
                }
                catch (Exception exception)
                {
                    Engine.LogException(exception);
                    break;
                }
                if (!running)
                {
                    mStack.Pop();
                    continue;
                }
                object current = routine.Current;
                if (current is IEnumerator)
                {
                    mStack.Push((IEnumerator)current);
                    continue;
                }
                if (current is WaitForSeconds)
                {
                    mWaitUntil = Time.time + ((WaitForSeconds)current).mSeconds;
                }
                else if (current is Coroutine)
                {
                    mWaitFor = (Coroutine)current;
                }
                // Every yielded value other than a nested enumerator, WaitForSeconds or a
                // Coroutine ends the step here, so WaitForEndOfFrame resumes on the next frame,
                // like null does; Unity instead resumes WaitForEndOfFrame at the end of the same
                // frame.
                return;
            }
            mDone = true;
        }
    }

    /// <summary>
    /// Instantiate: a deep copy of the hierarchy and its components, the serialized fields copied and
    /// references inside the copied hierarchy pointed at the copies, then Awake as the copy enters the scene.
    /// </summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyHierarchy(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                }
            }
            if (copy.activeInHierarchy)
            {
                Engine.Activate(copy);
            }
            return map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.mActiveSelf = source.mActiveSelf;
            map[source] = copy;
            foreach (Component component in source.mComponents)
            {
                Component copyComponent;
                if (component is Transform)
                {
                    copyComponent = copy.transform.GetType() == component.GetType() ? copy.transform :
                        copy.transform.ReplaceWith((Transform)Activator.CreateInstance(component.GetType(), true));
                }
                else
                {
                    copyComponent = (Component)Activator.CreateInstance(component.GetType(), true);
                    copyComponent.mGameObject = copy;
                    copy.mComponents.Add(copyComponent);
                }
                map[component] = copyComponent;
            }
            copy.transform.mParent = parent;
            if (null != parent)
            {
                parent.mChildren.Add(copy.transform);
            }
            foreach (Transform child in source.transform.mChildren)
            {
                CopyHierarchy(child.gameObject, copy.transform, map);
            }
            copy.mIsAsset = false;
            return copy;
        }

        private static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map)
        {
            bool engineType = type.Assembly == typeof(Object).Assembly;
            for (Type current = type; null != current && typeof(Object) != current; current = current.BaseType)
            {
                foreach (FieldInfo field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false) || (engineType && current.Assembly == type.Assembly);
                    if (serialized && !field.IsNotSerialized && !field.IsInitOnly)
                    {
                        object value = CopyValue(field.GetValue(source), field.FieldType, map, field.GetValue(target));
                        field.SetValue(target, value);
                    }
                }
            }
        }

        private static object CopyValue(object value, Type type, Dictionary<Object, Object> map, object fallback)
        {
            // Delegate fields are shared by reference with the copy here; Unity does not serialize
            // delegate fields, so its copy keeps the default value instead.
            if (null == value || type.IsValueType || value is string || value is Delegate)
            {
                return value;
            }
            if (value is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            if (value is Array)
            {
                Array array = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), type.GetElementType(), map, null), i);
                }
                return copy;
            }
            if (type.IsGenericType && typeof(List<>) == type.GetGenericTypeDefinition())
            {
                IList list = (IList)Activator.CreateInstance(type);
                Type elementType = type.GetGenericArguments()[0];
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, elementType, map, null));
                }
                return list;
            }
            if (value.GetType().IsSerializable || value.GetType().Assembly == typeof(Object).Assembly)
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
                CopyFields(value, copy, value.GetType(), map);
                return copy;
            }
            return fallback;
        }
    }
}
