// Stand-in for the Unity engine: Object (null-equal once destroyed, Instantiate, Destroy), Component, Behaviour, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public enum Space { World, Self }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
    }

    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objName = "";
        internal bool destroyed;

        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (obj is not null) Engine.destroyQueue.Add(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // This marks the root of whatever hierarchy the object sits in. Unity applies
            // DontDestroyOnLoad only to root GameObjects, or components on them, and warns
            // otherwise.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, Quaternion.identity);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.CompareTag(t);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so setting it calls no OnEnable or OnDisable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;
    }

    /// <summary>Instantiate: deep copy of a GameObject hierarchy with fields copied and inner references remapped.</summary>
    static class Cloner
    {
        static readonly object Keep = new object();

        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Anything that is neither a GameObject nor a Component also ends here with the null
            // message, though Unity can instantiate other objects such as ScriptableObjects.
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            GameObject copy = Copy(src, map, pairs);
            copy.name = src.name + "(Clone)";
            foreach (var (from, to) in pairs)
            {
                CopyFields(from, to, map);
                if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            }
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation; }
            Engine.AwakeTree(copy);
            return map[original];
        }

        static GameObject Copy(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelf = src.activeSelf;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            map[st] = t;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var n = go.Attach(c.GetType());
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in st) Copy(child.gameObject, map, pairs).transform.SetParent(t, false);
            return go;
        }

        // Every instance field below the engine base classes; [NonSerialized] fields keep the copy's own value.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Private fields are copied too, whether or not they carry SerializeField. Unity's
            // Instantiate copies only serialized fields, so private unmarked ones keep their
            // defaults there.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    object v = Remap(f.GetValue(from), map);
                    if (v != Keep) f.SetValue(to, v);
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case Delegate: return Keep;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) list.Add(Remap(e, map));
                return list;
            }
            // Other collections (dictionaries, sets, queues) are not copied, as in Unity.
            if (type.Namespace != null && type.Namespace.StartsWith("System.Collections")) return Keep;
            // Other reference values, such as instances of plain serializable classes, end up
            // shared between the original and the copy here. Unity's Instantiate gives the copy
            // its own instances of serializable class fields.
            return v;
        }
    }
}
