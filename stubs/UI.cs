// A plain stand-in for the Unity engine's UI, text, events, sound and particle types: only what
// the game's scripts and the host call. There is no renderer and no sound device.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        /// <summary>The last clip asked for; nothing is heard.</summary>
        public static AudioClip lastPlayed;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) => lastPlayed = clip;
    }

    /// <summary>Alive for its duration after it is enabled.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        float _startTime;

        void OnEnable() => _startTime = Time.time;

        public bool IsAlive(bool withChildren = true) => Time.time < _startTime + duration;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in _listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        /// <summary>Set by the host for the frame of a press on a UI object.</summary>
        public static bool pointerOverUI;

        void OnEnable() => current = this;

        public bool IsPointerOverGameObject(int pointerId) => pointerOverUI;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text;
        public float fontSize = 10f;
        public UnityEngine.Color color = UnityEngine.Color.white;

        public float alpha
        {
            get => color.a;
            set => color.a = value;
        }

        public void SetText(string value) => text = value;
    }
}
