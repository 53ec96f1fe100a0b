// Stand-in for the Unity engine: not Unity, only the members that the game's scripts call.
// Input set by a host, and the engine's components: camera, audio, sprites, text meshes, 2D physics, UI.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum KeyCode { A, P, R, Space, Return, Escape, LeftArrow, RightArrow, Mouse0, Mouse1 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        // For the host: a key goes down (and stays held), or comes up.
        public static void Press(KeyCode key) { held.Add(key); down.Add(key); }
        public static void Release(KeyCode key) { held.Remove(key); }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Gives the camera of the first active object that has one, checking neither tag nor
        /// enabled; Unity returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Engine.Active().Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }

        // Screen units are world units.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    // A blank clip of the given length in seconds.
    public class AudioClip : Object
    {
        internal readonly float length;
        public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float time;
        float vol = 1f;
        public bool isPlaying { get; private set; }
        public float volume { get { return vol; } set { vol = System.Math.Clamp(value, 0f, 1f); } }
        public void Play() { isPlaying = true; time = 0; }
        public void Stop() { isPlaying = false; }

        internal void Advance()
        {
            time += Time.deltaTime;
            if (clip == null || time >= clip.length) Stop();
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    // A box of the given size around the object's position, scaled with it; every collider is a trigger.
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(Collider2D other)
        {
            Vector3 d = transform.position - other.transform.position, s = transform.localScale, o = other.transform.localScale;
            return System.Math.Abs(d.x) * 2 < size.x * s.x + other.size.x * o.x && System.Math.Abs(d.y) * 2 < size.y * s.y + other.size.y * o.y;
        }
    }

    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToList()) Engine.Run(call.Method.Name, () => call()); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.black;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    public class Button : Behaviour, IPointerEnterHandler
    {
        public UnityEvent onClick = new UnityEvent();
        public Image image { get { return GetComponent<Image>(); } }
        /// <summary>
        /// An empty body here; in Unity a Button, as a Selectable, moves to its highlighted state
        /// when the pointer enters.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData) { }
    }
}
