// Stand-in for the Unity engine: not Unity. Scenes built by builders that a host registers, the frame
// loop that a host drives, application quit, and a text screen that prints what a player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static bool quit;
        internal static List<GameObject> objects = new List<GameObject>();
        // What is due later, a delayed destroy or invoke, and the time it is due.
        internal static List<(Action act, float at)> later = new List<(Action, float)>();
        internal static float time;
        internal static string scene, pending;
        static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // Drops the current scene and builds the named one with its registered builder.
        public static void Load(string name)
        {
            foreach (GameObject o in objects) o.destroyed = true;
            objects = new List<GameObject>();
            later.Clear();
            touching.Clear();
            started.Clear();
            scene = name;
            pending = null;
            scenes[name]();
        }

        // A prefab is kept out of the scene: nothing finds it, nothing runs on it until it is instantiated.
        public static GameObject Prefab(GameObject prefab)
        {
            objects.RemoveAll(o => Root(o) == prefab);
            return prefab;
        }

        // One frame: Start where due, the host's input (as the engine's event system does it), Update,
        // physics and triggers, audio, due destroys and invokes, a pending scene load.
        public static void Frame(Action input = null)
        {
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour b in live.Where(b => started.Add(b)))
            {
                Send(b, "Start");
            }
            if (input != null) Run("input", input);
            foreach (MonoBehaviour b in live.Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy))
            {
                Send(b, "Update");
            }
            Physics();
            foreach (AudioSource source in Active().Select(o => o.GetComponent<AudioSource>()).Where(s => s != null && s.isPlaying))
            {
                source.Advance();
            }
            time += Time.deltaTime;
            foreach (var due in later.Where(l => l.at <= time).ToList())
            {
                later.Remove(due);
                due.act();
            }
            if (pending != null) Load(pending);
            Input.down.Clear();
        }

        internal static void Send(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Live()) Send(b, message, args);
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) Run(b.GetType().Name + "." + message, () => m.Invoke(b, args));
        }

        // As in the engine, a script's exception goes to the log and the frame goes on.
        internal static void Run(string what, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(what + ": " + ((e as TargetInvocationException)?.InnerException ?? e));
            }
        }

        internal static IEnumerable<GameObject> Active() { return objects.Where(o => o.activeInHierarchy).ToList(); }

        static List<MonoBehaviour> Live()
        {
            return Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        static void Physics()
        {
            foreach (Rigidbody2D body in Active().Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null))
            {
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            List<Collider2D> colliders = Active().Select(o => o.GetComponent<Collider2D>()).Where(c => c != null && c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (colliders[i].Overlaps(colliders[j])) now.Add((colliders[i], colliders[j]));
                }
            }
            foreach (var pair in now.Concat(touching.Except(now)).ToList())
            {
                string message = !now.Contains(pair) ? "OnTriggerExit2D" : touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Trigger(pair.Item1, pair.Item2, message);
                if (message == "OnTriggerEnter2D") Trigger(pair.Item1, pair.Item2, "OnTriggerStay2D");
            }
            touching = now;
        }

        static void Trigger(Collider2D a, Collider2D b, string message)
        {
            foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) if (!a.destroyed && !b.destroyed) Send(m, message, b);
            foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) if (!a.destroyed && !b.destroyed) Send(m, message, a);
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.parent = null;
                foreach (GameObject o in objects.Where(o => Root(o) == go).ToList())
                {
                    objects.Remove(o);
                    o.destroyed = true;
                    o.components.ForEach(c => c.destroyed = true);
                }
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        static GameObject Root(GameObject o)
        {
            while (o.transform.parent != null) o = o.transform.parent.gameObject;
            return o;
        }

        // The text screen: each active object a player would see (none under a disabled canvas, and
        // nothing on the far side of a sprite turned away), with what it shows.
        public static string Show()
        {
            var screen = new StringBuilder("[" + scene + "]\n");
            foreach (GameObject root in objects.Where(o => o.transform.parent == null)) Show(root, screen, string.Empty);
            return screen.ToString();
        }

        static void Show(GameObject o, StringBuilder screen, string indent)
        {
            if (!o.activeSelf || o.GetComponent<Canvas>()?.enabled == false) return;
            var shown = new List<string>();
            Text text = o.GetComponent<Text>();
            if (text != null && text.enabled) shown.Add("\"" + text.text + "\" " + Name(text.color));
            InputField field = o.GetComponent<InputField>();
            if (field != null) shown.Add("[" + field.text + "]");
            TextMesh mesh = o.GetComponent<TextMesh>();
            if (mesh != null) shown.Add("\"" + mesh.text + "\"");
            Image image = o.GetComponent<Image>();
            float spin = o.transform.rotation.eulerAngles.z;
            if (image != null && image.enabled) shown.Add((o.GetComponent<Button>() != null ? "button " : "image " + image.sprite?.name + " ") + Name(image.color) + (spin != 0 ? $" turned {spin}" : string.Empty));
            SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
            float turn = o.transform.rotation.eulerAngles.y;
            bool away = turn > 90 && turn < 270;
            Vector3 at = o.transform.position;
            if (sprite != null) shown.Add("sprite " + sprite.sprite?.name + " " + Name(sprite.color) + (indent.Length > 0 ? string.Empty : (away ? " face down" : " face up") + $" size {o.transform.localScale.x:0.##} at ({at.x:0.#;-0.#;0}, {at.y:0.#;-0.#;0})"));
            AudioSource audio = o.GetComponent<AudioSource>();
            if (audio != null && audio.isPlaying) shown.Add("playing " + audio.clip?.name);
            if (shown.Count > 0) screen.Append(indent + o.name + ": " + string.Join("; ", shown) + "\n");
            if (sprite != null && away) return;
            foreach (Transform child in o.transform.children) Show(child.gameObject, screen, indent + "  ");
        }

        static string Name(Color c)
        {
            foreach (PropertyInfo p in typeof(Color).GetProperties(BindingFlags.Static | BindingFlags.Public))
            {
                var named = (Color)p.GetValue(null);
                if (named.r == c.r && named.g == c.g && named.b == c.b) return c.a >= 1 ? p.Name : $"{p.Name} a={Math.Max(c.a, 0):0.##}";
            }
            return $"({c.r:0.##}, {c.g:0.##}, {c.b:0.##}, {c.a:0.##})";
        }
    }

    public static class Application
    {
        static bool cancel;

        // Sends OnApplicationQuit to every behaviour; the run ends unless one of them cancels.
        public static void Quit()
        {
            cancel = false;
            Engine.Send("OnApplicationQuit");
            Engine.quit |= !cancel;
        }

        public static void CancelQuit() { cancel = true; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Engine.scene }; }

        // As in the engine, the scene changes at the end of the frame.
        public static void LoadScene(string sceneName) { Engine.pending = sceneName; }
    }
}
