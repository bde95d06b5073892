// Stand-in for the Unity engine: GameObject (components, activity, tags, layers, Find, SendMessage).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab, keepOnLoad;
        bool activeFlag = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isPrefab = Engine.prefabDepth > 0;
            Attach(typeof(Transform));
            if (!isPrefab) Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool activeSelf { get => activeFlag; internal set => activeFlag = value; }
        public bool activeInHierarchy => activeFlag && !isPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        [Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            activeFlag = value;
            if (value) Engine.AwakeTree(this);
        }

        /// <summary>
        /// A tag that was never defined just compares unequal in this stub, while Unity logs an
        /// error when CompareTag is given an undefined tag.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = Attach(type);
            if (c is MonoBehaviour mb && activeInHierarchy && Engine.deferAwake == 0) Engine.Awake(mb);
            return c;
        }

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) => Engine.ActiveObjects().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that is not defined gives null here, and an empty array in the next method. Unity
        /// throws a UnityException for an undefined tag instead.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.ActiveObjects().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.ActiveObjects().Where(g => g.tag == tag).ToArray();

        public void SendMessage(string methodName) => Send(methodName, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => Send(methodName, value, true, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Send(methodName, value, true, options);

        // Calls the method on every MonoBehaviour (enabled or not) of an active object, private ones too.
        void Send(string methodName, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
                {
                    var methods = Engine.Methods(mb.GetType(), methodName);
                    if (methods.Count == 0) continue;
                    received = true;
                    var m = Pick(methods, value, hasValue);
                    if (m == null)
                    {
                        Debug.LogError("Failed to call function " + methodName + " of class " + mb.GetType().Name);
                        continue;
                    }
                    object r = Engine.Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                    if (r is IEnumerator e) mb.StartCoroutine(e);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Engine.Log("SendMessage " + methodName + " has no receiver!");
        }

        static MethodInfo Pick(List<MethodInfo> methods, object value, bool hasValue)
        {
            MethodInfo none = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            var one = methods.Where(m => m.GetParameters().Length == 1).ToList();
            if (!hasValue) return none;
            if (value == null) return one.FirstOrDefault(m => !m.GetParameters()[0].ParameterType.IsValueType) ?? none;
            return one.FirstOrDefault(m => m.GetParameters()[0].ParameterType == value.GetType())
                ?? one.FirstOrDefault(m => m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                ?? none;
        }
    }
}
