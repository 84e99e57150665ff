// Stand-in for the Unity engine's player loop: what the host drives. Frames with simulated time,
// Awake/Start/Update and the other engine messages found by name, coroutines, Invoke, deferred
// Destroy, scene loads, and the log that Debug writes to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class Engine
    {
        /// <summary>Simulated seconds each frame advances.</summary>
        public static float Step = 1f / 30f;
        public static double Now { get; private set; }
        public static int Frame { get; private set; }
        public static string ActiveScene { get; private set; } = "";
        public static bool QuitRequested { get; internal set; }
        /// <summary>Every line written by Debug, in order; echoed to the console when Echo is set.</summary>
        public static readonly List<string> LogLines = new List<string>();
        public static bool Echo;
        public static string DataDir { get; private set; }
        public static string ResourcesDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
        public static System.Random Rng = new System.Random(1);

        /// <summary>Tells whether outside work the scripts wait on is in flight (see Tick).</summary>
        public static readonly List<Func<bool>> Busy = new List<Func<bool>>();
        internal static bool Building;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> pendingStart = new List<Component>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string name, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static string pendingScene;

        public static void Log(string line)
        {
            LogLines.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        /// <summary>Starts afresh with a data directory: every object gone, time at zero, PlayerPrefs read from it.</summary>
        public static void Reset(string dataDir)
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go, false);
            objects.Clear(); pendingStart.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
            pendingScene = null; ActiveScene = ""; Busy.Clear(); Now = 0; Frame = 0; QuitRequested = false;
            LogLines.Clear(); Rng = new System.Random(1);
            SceneManager.ClearHandlers();
            StandIns.Reset();
            Resources.ClearCache();
            DataDir = dataDir;
            Directory.CreateDirectory(Application.persistentDataPath);
            Directory.CreateDirectory(Application.dataPath);
            PlayerPrefs.Load();
        }

        // ---- objects --------------------------------------------------------------------------
        internal static void Register(GameObject go) { objects.Add(go); }
        /// <summary>For the host: the loaded objects with no parent, a component without adding one, the children.</summary>
        public static IEnumerable<GameObject> Roots() { return SceneObjects().Where(g => g.transform.parent == null); }
        public static T Peek<T>(GameObject go) where T : Component { return go.Live().OfType<T>().FirstOrDefault(); }
        public static IEnumerable<GameObject> Children(GameObject go) { return go.transform.children.Select(t => t.gameObject).Where(g => !g.destroyed).ToList(); }
        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(o => !o.destroyed).ToList(); }

        internal static GameObject NewAsset(string name)
        {
            Building = true;
            try { return new GameObject(name) { isAsset = true }; }
            finally { Building = false; }
        }
        internal static GameObject NewLike(GameObject like, string name) { return like.isAsset ? NewAsset(name) : new GameObject(name); }

        /// <summary>Adds a component whose fields are set before its Awake, as a scene's saved values are.</summary>
        public static T AddComponent<T>(GameObject go, Action<T> init) where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = go;
            init(c);
            go.components.Add(c);
            Added(c);
            return c;
        }

        internal static void Added(Component c)
        {
            if (!c.gameObject.isAsset && c.gameObject.activeInHierarchy) Awake(c);
        }
        static void Awake(Component c)
        {
            c.awoken = true;
            pendingStart.Add(c);
            Message(c, "Awake", null, false);
        }
        internal static void Activated(GameObject go)
        {
            if (go.isAsset) return;
            foreach (GameObject g in Tree(go).Where(g => g.activeInHierarchy).ToList())
                foreach (Component c in g.Live())
                    if (!c.awoken) Awake(c);
        }
        internal static void Deactivated(GameObject go)
        {
            var gone = new HashSet<GameObject>(Tree(go));
            foreach (Coroutine co in coroutines) if (gone.Contains(co.owner.gameObject)) co.done = true;
        }
        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform ch in go.transform.children.ToList())
                foreach (GameObject g in Tree(ch.gameObject)) yield return g;
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }
        /// <summary>Queued for destruction, itself or an object above it: the engine gives it no Start.</summary>
        static bool Doomed(Component c)
        {
            if (destroyQueue.Contains(c)) return true;
            for (Transform t = c.transform; t != null; t = t.parent) if (destroyQueue.Contains(t.gameObject)) return true;
            return false;
        }
        static void FlushDestroy()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o is GameObject go) DestroyNow(go, true);
                else if (o is Component c) DestroyComponent(c, true);
            }
        }
        static void DestroyNow(GameObject go, bool notify)
        {
            if (go.destroyed) return;
            foreach (GameObject g in Tree(go).ToList())
            {
                foreach (Component c in g.Live()) DestroyComponent(c, notify);
                g.destroyed = true;
                objects.Remove(g);
            }
            go.transform.parent = null;
        }
        static void DestroyComponent(Component c, bool notify)
        {
            if (c.destroyed) return;
            if (notify && c.awoken) Message(c, "OnDestroy", null, false);
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.RemoveAll(k => ReferenceEquals(k, c));
            foreach (Coroutine co in coroutines) if (co.owner == (object)c) co.done = true;
            invokes.RemoveAll(i => i.owner == (object)c);
        }

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = CloneTree(original, map);
            copy.objName = original.objName + "(Clone)";
            foreach (object o in map.Values)
                if (o is Component c && !(c is Transform))
                    foreach (FieldInfo f in SerializedFields(c.GetType()))
                        if (f.GetValue(c) is object v && map.TryGetValue(v, out object mapped)) f.SetValue(c, mapped);
            Activated(copy);
            return copy;
        }
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.objName) { isPlaceholder = src.isPlaceholder, tag = src.tag, selfActive = src.selfActive };
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localScale = src.transform.localScale;
            foreach (Component c in src.Live())
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = dst;
                // Each serialized field value is copied as it stands, so a list, array or other
                // reference that the remapping in Clone does not replace is shared by the original
                // and the clone; Unity's Instantiate deserializes such fields into separate
                // copies.
                foreach (FieldInfo f in SerializedFields(c.GetType())) f.SetValue(n, f.GetValue(c));
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                dst.components.Add(n);
                map[c] = n;
            }
            foreach (Transform ch in src.transform.children.ToList())
                if (!ch.gameObject.destroyed) CloneTree(ch.gameObject, map).transform.parent = dst.transform;
            return dst;
        }
        static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly)
                        yield return f;
        }

        // ---- messages -------------------------------------------------------------------------
        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo[] found = Methods(type, name);
            return found.Length == 0 ? null : found[0];
        }
        static MethodInfo[] Methods(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(k => k.GetBaseDefinition() == m.GetBaseDefinition())));
                methods[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        /// <summary>Calls the named method on a component as Unity's messages do; a method that
        /// returns IEnumerator starts as a coroutine. Exceptions are logged. Returns whether it had one.</summary>
        internal static bool Message(Component c, string name, object value, bool hasValue)
        {
            MethodInfo[] found = Methods(c.GetType(), name);
            if (found.Length == 0) return false;
            MethodInfo m = found.FirstOrDefault(k => k.GetParameters().Length == (hasValue ? 1 : 0)) ?? found[0];
            try
            {
                object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
                object r = m.Invoke(c, args);
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (Exception ex) { LogException(ex); }
            return true;
        }
        public static void LogException(Exception ex)
        {
            while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
        }

        /// <summary>Sends an engine message to every component of every active object.</summary>
        public static void Broadcast(string name, object value = null, bool hasValue = false)
        {
            foreach (GameObject go in SceneObjects().Where(g => g.activeInHierarchy))
                foreach (Component c in go.Live()) Message(c, name, value, hasValue);
        }

        // ---- coroutines and Invoke --------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines) if (co.owner == owner && co.routine == routine) co.done = true;
        }
        internal static void StopCoroutine(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in coroutines) if (co.owner == owner && co.name == name) co.done = true;
        }
        static void Advance(Coroutine co)
        {
            co.stepFrame = Frame;
            co.endOfFrame = false;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception ex) { co.done = true; LogException(ex); return; }
            object y = co.routine.Current;
            int f = Frame;
            switch (y)
            {
                case WaitForSeconds w: double t = Now + w.seconds; co.wait = () => Now >= t - 1e-6; break;
                case WaitForEndOfFrame _: co.endOfFrame = true; co.wait = () => true; break;
                case Coroutine c2: co.wait = () => c2.done; break;
                case CustomYieldInstruction cy: co.wait = () => !cy.keepWaiting; break;
                case AsyncOperation op: co.wait = () => op.isDone; break;
                default: co.wait = () => Frame > f; break;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string name, float time) { invokes.Add((owner, name, Now + time)); }
        internal static void CancelInvoke(MonoBehaviour owner) { invokes.RemoveAll(i => i.owner == (object)owner); }
        internal static bool IsInvoking(MonoBehaviour owner, string name) { return invokes.Any(i => i.owner == (object)owner && i.name == name); }

        // ---- scenes and frames ------------------------------------------------------------------
        internal static void RequestScene(string name) { pendingScene = name; }
        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.persistent).ToList())
                DestroyNow(go, true);
            FlushDestroy();
            var prev = new Scene(ActiveScene);
            ActiveScene = name;
            SceneManager.Loaded(new Scene(name));
            SceneManager.Changed(prev, new Scene(name));
        }

        /// <summary>Runs one frame: a pending scene load, Start, Update, Invoke, coroutines, end of frame, Destroy.</summary>
        public static void Tick()
        {
            // While a worker thread waits on this machine (a web request, BaseNTP's socket), time runs
            // at most ten times real time, so the reply comes within its simulated time-out.
            if (Fetch.Pending > 0 || Busy.Any(b => b()))
                System.Threading.Thread.Sleep((int)(Step * 100));
            Frame++;
            // Each frame adds the fixed Step to the clock whatever real time has passed, unlike
            // Unity, whose frame times follow the real clock.
            Now += Step;
            if (pendingScene != null) LoadPendingScene();
            foreach (Component c in pendingStart.ToList())
            {
                if (c.destroyed || Doomed(c)) { pendingStart.Remove(c); continue; }
                if (!c.gameObject.activeInHierarchy || c is Behaviour b && !b.enabled) continue;
                pendingStart.Remove(c);
                c.started = true;
                Message(c, "Start", null, false);
            }
            foreach (GameObject go in SceneObjects().Where(g => g.activeInHierarchy))
                foreach (Component c in go.Live())
                    if (c.started && c is Behaviour b && b.enabled && !c.destroyed && go.activeInHierarchy) Message(c, "Update", null, false);
            foreach (var i in invokes.Where(i => i.due <= Now + 1e-6).ToList())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed) Message(i.owner, i.name, null, false);
            }
            for (int k = 0; k < coroutines.Count; k++)
            {
                Coroutine co = coroutines[k];
                if (!co.done && !co.endOfFrame && co.stepFrame != Frame && co.wait()) Advance(co);
            }
            foreach (Coroutine co in coroutines.Where(c => c.endOfFrame && !c.done).ToList()) Advance(co);
            coroutines.RemoveAll(c => c.done);
            FlushDestroy();
        }

        /// <summary>Runs frames for the given simulated seconds (at least one frame).</summary>
        public static void Run(double seconds)
        {
            double end = Now + seconds;
            do Tick(); while (Now < end - 1e-6 && !QuitRequested);
        }

        /// <summary>Quits as Unity does: OnApplicationQuit to every component, then PlayerPrefs saved.</summary>
        public static void Quit()
        {
            // Nothing is destroyed on quit here, so no OnDestroy follows, unlike a Unity player,
            // which destroys the scene's objects as it shuts down.
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }
    }
}
