// Stand-in for the Unity engine (UnityEngine): the object model the scripts run on.
// GameObject, Transform, Component, Behaviour and MonoBehaviour with Unity's rules as far as the
// scripts rely on them; the frame loop that drives them is UnityStandIn.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    /// <summary>
    /// Unity's object model for the scripts: == counts a destroyed object as null, each GameObject
    /// keeps its components in a list headed by its Transform, and creation, activation,
    /// destruction, coroutines and invokes are handed to Engine.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        internal string objName = "";

        public string name
        {
            get { return this is Component c && c.gameObject is GameObject g ? g.objName : objName; }
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object u ? this == u : (o == null && IsNull(this)); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        /// <summary>
        /// Only a GameObject works here, since a component fails the cast, unlike Unity, which also
        /// takes a component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).transform.Root.gameObject.persistent = true; }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return Engine.Clone(go);
            // Anything but a GameObject throws here, unlike Unity, which also clones a component
            // with its GameObject, or an asset.
            throw new ArgumentException("The Object you want to instantiate is null.");
        }
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        /// <summary>Stands for an object only the engine's files would hold (a prefab, an Inspector
        /// reference): Transform.Find makes missing children and GetComponent adds missing components.</summary>
        public bool isPlaceholder;
        internal bool isAsset, persistent, selfActive = true;
        internal readonly List<Component> components = new List<Component>();
        readonly Transform tf;

        public GameObject(string name)
        {
            objName = name;
            tf = new Transform { gameObject = this };
            components.Add(tf);
            if (!Engine.Building) Engine.Register(this);
        }

        public Transform transform { get { return tf; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy { get { return selfActive && (tf.parent == null || tf.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            if (!was && activeInHierarchy) Engine.Activated(this);
            else if (was && !activeInHierarchy) Engine.Deactivated(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            if (isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return AddComponent(type);
            return null;
        }
        internal IEnumerable<Component> Live() { return components.Where(c => !c.destroyed).ToList(); }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy && (name.Contains("/") ? go.transform.Path() == name.TrimStart('/') || go.transform.Path().EndsWith("/" + name) : go.objName == name))
                    return go;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.SceneObjects().FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.SceneObjects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in Live())
                received |= Engine.Message(c, methodName, value, value != null);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        internal bool awoken, started;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled only stores the flag here, while Unity calls OnEnable or OnDisable on a
        /// MonoBehaviour of an active GameObject.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StartCoroutine(string methodName) { StartCoroutine(methodName, null); }
        public void StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return;
            }
            Coroutine co = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
            if (co != null) co.name = methodName;
        }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, routine); }
        /// <summary>Stops the coroutines of this behaviour started by that name.</summary>
        public void StopCoroutine(string methodName) { Engine.StopCoroutine(this, methodName); }
        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
        public void CancelInvoke() { Engine.CancelInvoke(this); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        Transform parentTf;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTf; }
            // The local position stays as it was, unlike Unity, where assigning parent keeps the
            // world position.
            set
            {
                if (parentTf != null) parentTf.children.Remove(this);
                parentTf = value;
                if (value != null) value.children.Add(this);
            }
        }
        internal Transform Root { get { return parentTf == null ? this : parentTf.Root; } }
        internal string Path() { return parentTf == null ? gameObject.objName : parentTf.Path() + "/" + gameObject.objName; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = t.children.FirstOrDefault(ch => !ch.gameObject.destroyed && ch.gameObject.objName == part);
                if (next == null && t.gameObject.isPlaceholder)
                {
                    var go = Engine.NewLike(t.gameObject, part);
                    go.isPlaceholder = true;
                    go.transform.parent = t;
                    next = go.transform;
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; }
        /// <summary>
        /// Parents' rotation and scale are not applied here, unlike Unity's world position.
        /// </summary>
        public Vector3 position { get { return parentTf == null ? localPosition : parentTf.position + localPosition; } }
    }
}
