// Stand-in for the Unity engine's object model: Object (with Unity's fake null), GameObject, Component,
// Transform and MonoBehaviour with Awake/OnEnable/OnDisable/Start/OnDestroy messages. Not the engine;
// enough for the UI scripts to run in a console host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        public virtual string name { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        /// <summary>
        /// This stub destroys only a GameObject, and does so at once; Unity also destroys a
        /// component passed to it and delays destruction until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!(obj is GameObject go) || IsNull(go)) return;
            go.SetActive(false);
            go.transform.SetParent(null);
            go.MarkDestroyed();
        }

        /// <summary>Copies the object's whole hierarchy: same component types, serialized field values
        /// (references inside the copy point into the copy), the root named with "(Clone)".</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = source.Copy(map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c) c.CopyFields((Component)pair.Value, map);
            copy.SetActive(source.activeSelf);
            return (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Add(new RectTransform());
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) HierarchyChanged(!was);
        }

        internal void HierarchyChanged(bool on)
        {
            foreach (var m in components.OfType<MonoBehaviour>().ToList())
                if (on) m.Activate(); else m.Deactivate();
            foreach (var child in transform.children.ToList())
                if (child.gameObject.active) child.gameObject.HierarchyChanged(on);
        }

        void Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Add(c);
            if (c is MonoBehaviour m && activeInHierarchy) m.Activate();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Walk(includeInactive).SelectMany(go => go.components.OfType<T>()).ToArray();

        IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transform.children.ToList())
                foreach (var go in child.gameObject.Walk(includeInactive)) yield return go;
        }

        /// <summary>
        /// A method name that no component has is silently ignored here, whereas Unity's
        /// SendMessage logs an error by default when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var m in components.OfType<MonoBehaviour>().ToList()) m.Message(methodName);
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (var c in components)
            {
                (c as MonoBehaviour)?.Destroyed();
                c.destroyed = true;
            }
            foreach (var child in transform.children) child.gameObject.MarkDestroyed();
        }

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var go = new GameObject(name) { active = false };
            map[this] = go;
            map[transform] = go.transform;
            go.transform.localPosition = transform.localPosition;
            go.transform.localScale = transform.localScale;
            foreach (var c in components.Skip(1))
            {
                var k = (Component)Activator.CreateInstance(c.GetType());
                go.Add(k);
                map[c] = k;
            }
            foreach (var child in transform.children)
            {
                var copy = child.gameObject.Copy(map);
                copy.transform.SetParent(go.transform);
                copy.active = child.gameObject.active;
            }
            return go;
        }
    }

    public class Component : Object
    {
        [field: NonSerialized] public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        /// <summary>Copies what Unity serializes: value types, strings, object references and arrays of
        /// them; fields marked NonSerialized and other references keep the new instance's values.</summary>
        internal void CopyFields(Component to, Dictionary<Object, Object> map)
        {
            object Remap(object v) => v is Object o && map.TryGetValue(o, out var m) ? m : v;
            for (var t = GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(this);
                    // Fields are picked by type alone, so private fields without SerializeField
                    // are copied too, which Unity skips. List<T> fields and serializable class
                    // fields are not copied and keep the new instance's values, although Unity
                    // would copy them.
                    if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (v is Array a && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i)), i);
                        f.SetValue(to, copy);
                    }
                    else if (v is Object || v is string || f.FieldType.IsValueType) f.SetValue(to, Remap(v));
                }
        }
    }

    public class Transform : Component
    {
        [field: NonSerialized] public Transform parent { get; private set; }
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// The local position is kept, so the world position moves with the new parent; Unity's
        /// SetParent keeps the world position by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            bool was = gameObject.activeInHierarchy;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (was != gameObject.activeInHierarchy) gameObject.HierarchyChanged(!was);
        }
    }

    public sealed class RectTransform : Transform { }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so toggling it runs no OnEnable or OnDisable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.Stop(c => c.routine == routine);
        public void StopAllCoroutines() => Engine.Stop(c => c.owner == this);

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Message("Awake");
            }
            if (!gameObject.activeInHierarchy) return;
            Message("OnEnable");
            if (!started) Engine.starts.Add(this);
        }

        internal void Deactivate()
        {
            Message("OnDisable");
            StopAllCoroutines();
        }

        internal void Destroyed()
        {
            if (awoken) Message("OnDestroy");
        }

        internal void RunStart()
        {
            if (started || !gameObject.activeInHierarchy) return;
            started = true;
            Message("Start");
        }

        internal void Message(string method)
        {
            for (var t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (m == null) continue;
                m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                return;
            }
        }
    }
}
