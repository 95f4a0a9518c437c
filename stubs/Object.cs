// A plain stand-in for Unity's objects, components and transforms, written for this project from
// its callers and Unity's documented behaviour. Only the members that src/ and example/ use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped in this stub, where Unity's RangeAttribute keeps them in its min
        /// and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        /// <summary>
        /// Takes a single type only, where Unity's RequireComponent also has constructors taking
        /// two and three types.
        /// </summary>
        public RequireComponent(Type type) { this.type = type; }
    }

    /// <summary>
    /// Compares equal to null, and is false, once destroyed.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        /// <summary>
        /// Takes effect at the end of the frame; a GameObject goes with its children.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj) Engine.pendingDestroy.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.Hierarchy())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is T t && !c.destroyed) return t;
                }
                if (go is T g) return g;
            }
            return null;
        }

        /// <summary>
        /// Copies a Material, or a GameObject with its children and components; references inside the
        /// copied hierarchy point at the copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is Material m)
            {
                // Only the name and color carry over to the copy, where Unity's Instantiate copies
                // every property of the material.
                return new Material { name = m.name + " (Clone)", color = m.color } as T;
            }
            if (original is GameObject go)
            {
                var map = new Dictionary<Object, Object>();
                GameObject copy = Clone(go, null, map);
                copy.name = go.name + "(Clone)";
                foreach (Component c in map.Values.OfType<Component>())
                {
                    foreach (FieldInfo f in SerializedFields(c.GetType(), true))
                    {
                        f.SetValue(c, Remap(f.GetValue(c), map));
                    }
                }
                if (copy.activeInHierarchy) Engine.Wake(copy);
                return copy as T;
            }
            // Unity's Instantiate also accepts a component, copying its whole GameObject and
            // returning the matching component, and other Object kinds; this stub throws for
            // anything but a Material or a GameObject.
            throw new NotSupportedException("Instantiate of " + typeof(T).Name);
        }

        static GameObject Clone(GameObject go, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(go.name, go.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.activeSelf = go.activeSelf;
            copy.tag = go.tag;
            copy.layer = go.layer;
            map[go] = copy;
            copy.transform.parentT = parent;
            parent?.children.Add(copy.transform);
            foreach (Component c in go.components)
            {
                Component cc = c is Transform ? copy.transform : copy.AddComponentQuietly(c.GetType());
                // Every instance field not marked NonSerialized is copied, private ones included,
                // where Unity carries over only serialized fields; values go across by reference,
                // so lists, arrays and Serializable class instances end up shared between original
                // and copy, where Unity gives the copy its own.
                foreach (FieldInfo f in SerializedFields(c.GetType(), true))
                {
                    f.SetValue(cc, f.GetValue(c));
                }
                map[c] = cc;
            }
            foreach (Transform child in go.transform.children)
            {
                Clone(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            // Only a field that holds an Object directly is remapped; references inside arrays or
            // lists keep pointing into the original hierarchy, where Unity remaps those as well.
            return value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value;
        }

        /// <summary>
        /// Every instance field from type down to Component; all of them, or only those Unity
        /// serializes (public, or marked SerializeField).
        /// </summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type, bool all)
        {
            for (Type t = type; t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (all || f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            Transform t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.go = this;
            this.components.Add(t);
            Engine.objects.Add(this);
            foreach (Type type in components.Where(c => c != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// An object that becomes active for the first time wakes its scripts; one that goes inactive
        /// stops its scripts' coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy && !Engine.loading) Engine.Wake(this);
            if (was && !activeInHierarchy) Engine.StopCoroutines(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (!go.activeInHierarchy && !includeInactive) continue;
                T t = go.GetComponent<T>();
                if (t != null) return t;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds what RequireComponent asks for first; a script added to an active object outside a
        /// scene load wakes at once.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!components.Any(c => r.type.IsInstanceOfType(c))) AddComponent(r.type);
            }
            Component added = AddComponentQuietly(type);
            foreach (FieldInfo f in SerializedFields(type, false))
            {
                Type ft = f.FieldType;
                bool serializable = ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(ft);
                bool collection = ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
                if (f.GetValue(added) == null && (serializable || collection) && ft != typeof(string))
                {
                    f.SetValue(added, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
                }
            }
            if (!Engine.loading && activeInHierarchy) Engine.Wake(this);
            return added;
        }

        internal Component AddComponentQuietly(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Active objects only. A path such as "Minimap/ScrollImage" matches a ScrollImage whose
        /// parent is named Minimap.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.Hierarchy().FirstOrDefault(go => go.activeInHierarchy && Engine.MatchesPath(go, name));
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }

        /// <summary>
        /// Per-frame work of the stand-in's own components (Animator, NavMeshAgent), after Update.
        /// </summary>
        internal virtual void EngineUpdate() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain property: switching it calls no OnEnable or OnDisable, unlike Unity's
        /// Behaviour.enabled.
        /// </summary>
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled { get { return enabled && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        /// <summary>
        /// Calls the named method of this script for its enumerator, so StopCoroutine can stop it by
        /// the same name.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this && c.methodName == methodName)) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this)) c.done = true;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // The repeat runs as an ordinary coroutine here, so StopAllCoroutines ends it, where
            // in Unity StopAllCoroutines leaves an InvokeRepeating running and only CancelInvoke
            // stops it.
            Engine.StartCoroutine(this, Repeat(methodName, time, repeatRate), null);
        }

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.Call(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Coroutine waiter;
        internal double resumeAt;
        internal int lastFrame;
        internal Coroutine waitingFor;
    }

    /// <summary>
    /// Position and rotation only, no scale. Enumerating gives the direct children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition; }
            set { localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public int childCount { get { return children.Count; } }

        /// <summary>
        /// Setting the parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get { return parentT; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        /// <summary>
        /// Finds inactive children too; a path descends one level a name.
        /// </summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; } = Vector2.one;
        /// <summary>
        /// offsetMin, offsetMax and sizeDelta are independent values in this stub; in Unity they
        /// describe the same rectangle, so setting one changes the others.
        /// </summary>
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }
}
