// Stand-in for the game engine's built-in components and art assets (audio, sprites, renderers, text
// meshes, particles, animator, UI widgets, event system): property bags that keep what the scripts
// set, with no rendering, sound or animation clips. Not the engine itself.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// A blank placeholder for a sound, one second long.
    /// </summary>
    public class AudioClip : Object
    {
        internal float mLength = 1.0f;
    }

    /// <summary>
    /// A blank placeholder image of 1x1 bounds.
    /// </summary>
    public class Sprite : Object
    {
        public Bounds bounds { get { return new Bounds { size = new Vector3(1, 1, 0) }; } }
    }

    public class Font : Object
    {
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
        }

        public void SetPixel(int x, int y, Color color)
        {
        }

        public void Apply()
        {
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class AudioSource : Behaviour
    {
        private bool mPlaying;
        private float mStartTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1.0f;

        /// <summary>
        /// True from Play until the clip's end (or Stop or Pause); a looping clip plays on.
        /// </summary>
        public bool isPlaying
        {
            get { return mPlaying && null != clip && (loop || Time.time - mStartTime < clip.mLength); }
        }

        public void Play()
        {
            mPlaying = true;
            mStartTime = Time.time;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        public void Stop()
        {
            mPlaying = false;
        }

        public void Pause()
        {
            mPlaying = false;
        }

        public void UnPause()
        {
            mPlaying = null != clip;
        }
    }

    /// <summary>
    /// Records the state that was played; no clip runs and no animation event fires.
    /// </summary>
    public class Animator : Behaviour
    {
        /// <summary>
        /// The state named in the last Play.
        /// </summary>
        public string PlayedState { get; private set; }

        public void Play(string stateName)
        {
            PlayedState = stateName;
        }

        public void Rebind()
        {
            PlayedState = null;
        }
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public Color color { get; set; } = Color.white;
        public string text { get; set; }
    }

    public class ParticleSystem : Component
    {
        public Color startColor { get; set; } = Color.white;
        public float startLifetime { get; set; } = 1.0f;
        public int maxParticles { get; set; } = 100;
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1.0f;
    }
}

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        private List<Action> mListeners = new List<Action>();

        public void AddListener(Action call)
        {
            mListeners.Add(call);
        }

        public void Invoke()
        {
            foreach (Action listener in mListeners.ToArray())
            {
                listener();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private List<Action<T0>> mListeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call)
        {
            mListeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Action<T0> listener in mListeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = string.Empty;
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    /// <summary>
    /// Setting isOn to a new value invokes the onValueChanged listeners; a click flips it.
    /// </summary>
    public class Toggle : Selectable
    {
        public class ToggleEvent : Events.UnityEvent<bool>
        {
        }

        private bool mIsOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get { return mIsOn; }
            set
            {
                if (value != mIsOn)
                {
                    mIsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && enabled && gameObject.activeInHierarchy)
            {
                isOn = !isOn;
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    /// <summary>
    /// UI raycasts hit the active graphics placed at the pointer (there is no layout here, so a
    /// widget covers its own position).
    /// </summary>
    public class EventSystem
    {
        private static EventSystem mCurrent = new EventSystem();

        public static EventSystem current { get { return mCurrent; } }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (GameObject gameObject in Engine.SceneObjects())
            {
                Vector2 position = gameObject.transform.position;
                if (gameObject.activeInHierarchy && null != gameObject.GetComponent<UI.Graphic>() && position == eventData.position)
                {
                    raycastResults.Add(new RaycastResult { gameObject = gameObject });
                }
            }
        }
    }
}
