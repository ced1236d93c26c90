// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour, ScriptableObject): a scene of objects with components and the engine's
// lifecycle messages, driven by Engine (Engine.cs). Not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool mDestroyed;
        [NonSerialized] private string mName = string.Empty;

        public virtual string name { get { return mName; } set { mName = value; } }

        internal static bool IsAlive(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.mDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = IsAlive(a), bAlive = IsAlive(b);
            if (!aAlive || !bAlive)
            {
                return aAlive == bAlive;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return IsAlive(obj);
        }

        public override bool Equals(object other)
        {
            return (other is Object || other == null) && this == (other as Object);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Cloner.Instantiate(original);
            GameObject copyObject = copy as GameObject ?? ((Component)copy).gameObject;
            // The rotation argument is ignored here; Unity also applies it to the copy.
            copyObject.transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj, false);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.Destroy(obj, true);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
            gameObject.transform.root.gameObject.mKeptOnLoad = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject gameObject in Engine.SceneObjects())
            {
                if (gameObject.activeInHierarchy)
                {
                    found.AddRange(gameObject.mComponents.Where(c => type.IsInstanceOfType(c)));
                }
            }
            Object[] result = (Object[])Array.CreateInstance(type, found.Count);
            found.ToArray().CopyTo(result, 0);
            return result;
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> mComponents = new List<Component>();
        [NonSerialized] internal bool mActiveSelf = true;
        [NonSerialized] internal bool mIsAsset;
        [NonSerialized] internal bool mKeptOnLoad;
        [NonSerialized] internal Transform mTransform;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            mIsAsset = isAsset;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            Engine.Register(this);
        }

        /// <summary>
        /// Creates the root of a prefab: an engine asset that lives outside the scene and gets no
        /// lifecycle messages, until Instantiate copies it into the scene. Objects parented under it
        /// become part of the asset.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name, true);
        }

        public Transform transform { get { return mTransform; } }

        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return mActiveSelf && (null == mTransform.mParent || mTransform.mParent.gameObject.activeInHierarchy); }
        }

        internal bool InScene
        {
            get { return !mIsAsset && !mDestroyed; }
        }

        public void SetActive(bool value)
        {
            if (value == mActiveSelf)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            mActiveSelf = value;
            // Deactivating only stops coroutines in this stub; Unity also sends OnDisable to the
            // enabled behaviours that leave the active hierarchy.
            if (wasActive && !activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>(true))
                {
                    behaviour.StopAllCoroutinesInternal();
                }
            }
            else if (!wasActive && activeInHierarchy)
            {
                Engine.Activate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return mTransform.ReplaceWith((Transform)Activator.CreateInstance(type, true));
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.mGameObject = this;
            mComponents.Add(component);
            if (InScene && activeInHierarchy)
            {
                Engine.Awaken(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in mComponents)
            {
                if (component is T && IsAlive(component))
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectComponents(this, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectComponents<T>(GameObject gameObject, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
            {
                return;
            }
            found.AddRange(gameObject.mComponents.OfType<T>());
            foreach (Transform child in gameObject.mTransform.mChildren)
            {
                CollectComponents(child.gameObject, includeInactive, found);
            }
        }

        /// <summary>
        /// An absolute path "A/B/C" from a root, or a bare name anywhere in the scene; active objects only.
        /// </summary>
        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            if (path.Contains("/"))
            {
                string[] parts = path.Split(new char[] { '/' }, 2);
                foreach (GameObject root in Engine.SceneObjects().Where(o => null == o.mTransform.mParent && o.name == parts[0]))
                {
                    Transform found = root.mTransform.FindChild(parts[1]);
                    if (root.activeSelf && null != found && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            return Engine.SceneObjects().FirstOrDefault(o => o.name == path && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }

        public Transform transform { get { return mGameObject.transform; } }

        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform mParent;
        [NonSerialized] internal List<Transform> mChildren = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get { return mParent; } }

        public Transform root { get { return null == mParent ? this : mParent.root; } }

        public int childCount { get { return mChildren.Count; } }

        public Vector3 position
        {
            // World position is only the parent's position plus the local one, so the parent's
            // rotation and scale are ignored, unlike Unity. Example: a parent at (1,0,0) with
            // scale 2 and a child at local (1,0,0) gives (2,0,0) here, while Unity gives (3,0,0).
            get { return null == mParent ? localPosition : mParent.position + localPosition; }
            set { localPosition = null == mParent ? value : value - mParent.position; }
        }

        public Vector3 eulerAngles
        {
            get { return null == mParent ? localEulerAngles : mParent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = null == mParent ? value : value - mParent.eulerAngles; }
        }

        public Transform GetChild(int index)
        {
            return mChildren[index];
        }

        /// <summary>
        /// A child by relative path "B/C", inactive children included.
        /// </summary>
        public Transform FindChild(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                current = current.mChildren.FirstOrDefault(c => c.gameObject.name == part);
                if (null == current)
                {
                    return null;
                }
            }
            return current;
        }

        public void SetParent(Transform newParent)
        {
            bool wasActive = gameObject.activeInHierarchy;
            if (null != mParent)
            {
                mParent.mChildren.Remove(this);
            }
            // The local position is kept, so the world position moves with the new parent; Unity's
            // SetParent(parent) keeps the world position by default.
            mParent = newParent;
            if (null != newParent)
            {
                newParent.mChildren.Add(this);
                if (newParent.gameObject.mIsAsset)
                {
                    foreach (Transform child in gameObject.GetComponentsInChildren<Transform>(true))
                    {
                        child.gameObject.mIsAsset = true;
                    }
                }
            }
            if (!wasActive && gameObject.activeInHierarchy)
            {
                Engine.Activate(gameObject);
            }
        }

        internal Transform ReplaceWith(Transform replacement)
        {
            replacement.mGameObject = mGameObject;
            replacement.mParent = mParent;
            replacement.mChildren = mChildren;
            replacement.localPosition = localPosition;
            replacement.localScale = localScale;
            replacement.localEulerAngles = localEulerAngles;
            foreach (Transform child in mChildren)
            {
                child.mParent = replacement;
            }
            if (null != mParent)
            {
                mParent.mChildren[mParent.mChildren.IndexOf(this)] = replacement;
            }
            mGameObject.mComponents[mGameObject.mComponents.IndexOf(this)] = replacement;
            mGameObject.mTransform = replacement;
            return replacement;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                bool changed = value != mEnabled;
                mEnabled = value;
                // Setting false sends nothing here, whereas Unity sends OnDisable.
                if (changed && value && mAwoken && gameObject.activeInHierarchy)
                {
                    Engine.SendMessage(this, "OnEnable");
                }
            }
        }

        [NonSerialized] internal bool mAwoken;
        [NonSerialized] internal bool mStarted;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal List<Coroutine> mCoroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy || !IsAlive(this))
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            mCoroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal void StopAllCoroutinesInternal()
        {
            foreach (Coroutine coroutine in mCoroutines)
            {
                coroutine.mDone = true;
            }
            mCoroutines.Clear();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Only the constructor runs in this stub; Unity's CreateInstance also sends Awake and
            // OnEnable to the new instance.
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RPC : Attribute
    {
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        /// <summary>
        /// The old name is discarded in this stub, so renamed fields are never matched to data
        /// stored under their former name, which Unity does.
        /// </summary>
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
