// Stand-in for the Unity engine: not Unity, only the members that the game's scripts call, run by the
// frame loop in Engine.cs. Objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o && this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj, float t = 0f) { Engine.later.Add((() => Engine.Destroy(obj), Engine.time + t)); }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied here, since any other object fails this cast; Unity
            // also copies from a component and returns the copy's matching component.
            var source = (GameObject)original;
            var map = new Dictionary<object, object>();
            GameObject copy = Copy(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Transform t)
                {
                    var to = (Transform)pair.Value;
                    to.position = t.position;
                    to.localScale = t.localScale;
                    to.rotation = t.rotation;
                }
                else if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = (GameObject)Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            go.SetActive(source.activeSelf);
            go.transform.parent = parent;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = go.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, go.transform, map);
            }
            return go;
        }

        // Copies field values, pointing references within the copied hierarchy (and listeners on them) at the copies.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                // Every instance field is copied, private and non-serialized ones included;
                // Unity's Instantiate copies only serialized fields.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    if (v is UnityEvent e)
                    {
                        var copy = new UnityEvent();
                        foreach (UnityAction a in e.listeners)
                        {
                            // Listeners added with AddListener are copied too, and retargeted when
                            // their target was copied; Unity keeps only listeners stored in the
                            // event's serialized data.
                            copy.AddListener(a.Target != null && map.TryGetValue(a.Target, out object target) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, a.Method) : a);
                        }
                        v = copy;
                    }
                    else if (v != null && map.TryGetValue(v, out object mapped))
                    {
                        v = mapped;
                    }
                    f.SetValue(to, v);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>
        /// Inactive children are searched as well; Unity's GetComponentInChildren skips inactive
        /// objects unless told to include them.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = gameObject.GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found == null) found = child.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Console.Error.WriteLine(message); }
        public void Invoke(string methodName, float time) { Engine.later.Add((() => { if (!destroyed) Engine.Send(this, methodName); }, Engine.time + time)); }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        /// <summary>
        /// Only sets the flag: no OnEnable or OnDisable reaches the object's behaviours, as it
        /// would in Unity.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Not derived from the parent: moving a parent leaves its children in place, while in
        /// Unity position is world space and children move with their parent.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Vector3 euler;
        Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public Quaternion rotation
        {
            get { return new Quaternion { eulerAngles = euler }; }
            set { euler = value.eulerAngles; }
        }

        public Transform parent
        {
            get { return parentT; }
            set
            {
                parentT?.children.Remove(this);
                parentT = value;
                parentT?.children.Add(this);
            }
        }

        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }

        public void Rotate(float x, float y, float z) { euler = new Vector3(Wrap(euler.x + x), Wrap(euler.y + y), Wrap(euler.z + z)); }
        public void Rotate(Vector3 angles) { Rotate(angles.x, angles.y, angles.z); }

        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            float flat = (float)Math.Sqrt(d.x * d.x + d.z * d.z);
            euler = new Vector3(Wrap((float)(-Math.Atan2(d.y, flat) * 180 / Math.PI)), Wrap((float)(Math.Atan2(d.x, d.z) * 180 / Math.PI)), 0);
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle;
        }
    }
}
