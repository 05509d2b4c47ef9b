// Stand-in for the Unity engine: the player loop, scenes, prefabs and lifecycle messages, driven by the start and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the real engine does by itself: scene loading, the frame loop, key releases and app pauses.
    /// </summary>
    public static class Engine
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(MonoBehaviour target, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<KeyCode> released = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static bool building;
        static string pendingScene;
        internal static string sceneName = string.Empty;
        internal static double time, levelLoadTime, realtime;
        internal static int frame;

        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool QuitRequested;

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Makes go and its children a prefab asset: out of the scene, its queries and lifecycle, kept across loads.
        /// </summary>
        public static void MarkPrefab(GameObject go)
        {
            go.prefab = true;
            objects.Remove(go);
            foreach (Transform child in go.transform) MarkPrefab(child.gameObject);
        }

        public static void ReleaseKey(KeyCode key)
        {
            released.Add(key);
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour m in Find(typeof(MonoBehaviour)).Cast<MonoBehaviour>().ToList())
            {
                if (m.enabled) Send(m, "OnApplicationPause", paused);
            }
        }

        public static void Run(float seconds, float step = 0.02f)
        {
            int frames = (int)Math.Ceiling(seconds / step - 1e-4);
            for (int i = 0; i < frames; i++) Step(step);
        }

        /// <summary>
        /// One frame: Start, Update, due Invokes, coroutines, end of frame, destroys, then a pending scene load.
        /// </summary>
        public static void Step(float step = 0.02f)
        {
            frame++;
            keysUp = released;
            released = new HashSet<KeyCode>();
            Time.unscaledDeltaTime = step;
            Time.deltaTime = step * Time.timeScale;
            time += Time.deltaTime;
            realtime += step;

            List<MonoBehaviour> unstarted;
            while ((unstarted = Behaviours().Where(m => m.enabled && m.awoken && !m.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour m in unstarted)
                {
                    m.started = true;
                    if (Send(m, "Start") is IEnumerator routine) StartCoroutine(m, routine);
                }
            }
            foreach (GameObject go in objects.ToList())
            {
                foreach (Component c in go.components.ToList())
                {
                    if (c.destroyed || !go.activeInHierarchy || (c is Behaviour b && !b.enabled)) continue;
                    // Only Update is sent each frame here; Unity also sends FixedUpdate and
                    // LateUpdate, which no behaviour receives from this engine.
                    if (c is MonoBehaviour m) { if (m.started) Send(m, "Update"); }
                    else c.Tick();
                }
            }
            foreach (var due in invokes.Where(i => i.time <= time).OrderBy(i => i.time).ToList())
            {
                invokes.Remove(due);
                if (due.target) Send(due.target, due.method);
            }
            foreach (Coroutine r in routines.ToList())
            {
                if (!r.endOfFrame && frame >= r.resumeFrame && time >= r.resumeTime) Advance(r);
            }
            foreach (Coroutine r in routines.Where(r => r.endOfFrame).ToList())
            {
                r.endOfFrame = false;
                Advance(r);
            }
            DestroyPending();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
            }
            keysUp.Clear();
        }

        /// <summary>
        /// For a test: PlayerPrefs in memory and empty, time at 0, the scene's objects dropped; DontDestroyOnLoad ones stay.
        /// </summary>
        public static void Reset()
        {
            PlayerPrefs.UseMemory();
            foreach (GameObject go in objects.Where(g => !g.transform.root.gameObject.persistent).ToList())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
                objects.Remove(go);
            }
            pendingDestroy.Clear();
            routines.Clear();
            invokes.Clear();
            released.Clear();
            keysUp.Clear();
            pendingScene = null;
            sceneName = string.Empty;
            time = levelLoadTime = 0;
            frame = 0;
            Time.timeScale = 1;
            QuitRequested = false;
        }

        internal static void LoadScene(string name)
        {
            pendingScene = name;
        }

        static void Load(string name)
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.persistent).ToList()) DestroyNow(go);
            int before = objects.Count;
            building = true;
            sceneName = name;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            levelLoadTime = time;
            foreach (GameObject go in objects.Skip(before).ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList()) Wake(m);
            }
            DestroyPending();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        /// <summary>
        /// Whether lifecycle messages reach the object now: in the running scene, not a prefab, active.
        /// </summary>
        internal static bool Live(GameObject go)
        {
            return !building && !go.prefab && !go.destroyed && go.activeInHierarchy;
        }

        internal static IEnumerable<Object> Find(Type type)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToList())
                {
                    if (type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Find(typeof(MonoBehaviour)).Cast<MonoBehaviour>();
        }

        static IEnumerable<MonoBehaviour> Subtree(GameObject go)
        {
            return go.components.OfType<MonoBehaviour>().Concat(go.transform.children.SelectMany(t => Subtree(t.gameObject))).ToList();
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (building || go.prefab || go.activeInHierarchy == wasActive) return;
            foreach (MonoBehaviour m in Subtree(go))
            {
                if (wasActive) Sleep(m); else Wake(m);
            }
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (m.destroyed || !m.gameObject.activeInHierarchy) return;
            if (!m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            if (m.enabled && !m.enabledState && !m.destroyed && m.gameObject.activeInHierarchy)
            {
                m.enabledState = true;
                Send(m, "OnEnable");
            }
        }

        internal static void Sleep(MonoBehaviour m)
        {
            if (!m.gameObject.activeInHierarchy) routines.RemoveAll(r => r.owner == m);
            if (!m.enabledState) return;
            m.enabledState = false;
            Send(m, "OnDisable");
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        /// <summary>
        /// Destroyed behaviours get only OnDisable here; Unity also sends OnDestroy to each awoken
        /// MonoBehaviour, and this engine never calls it.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (MonoBehaviour m in Subtree(go)) Sleep(m);
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (Component c in go.components) c.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour m) Sleep(m);
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
            routines.RemoveAll(r => r.owner.destroyed);
        }

        /// <summary>
        /// Instantiate: copies the object with its children and its components' serialized fields, references
        /// inside the original pointing into the copy, into the running scene.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CopyTree(source, null, map);
                foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
            }
            finally
            {
                building = wasBuilding;
            }
            copy.name = source.name + "(Clone)";
            if (Live(copy))
            {
                foreach (MonoBehaviour m in Subtree(copy)) Wake(m);
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.activeSelfValue = source.activeSelfValue;
            copy.transform.SetParent(parent, false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null; t = t.BaseType)
            {
                bool engineType = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || engineType || f.IsDefined(typeof(SerializeField)))) continue;
                    // Values that are not Objects keep their reference, so a List or serializable
                    // class in a field is shared by original and copy, where Unity gives the copy
                    // its own deep copy; arrays get a new array whose elements are remapped the
                    // same way.
                    f.SetValue(target, Remap(f.GetValue(source), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Coroutine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Advance(r);
            return r;
        }

        /// <summary>
        /// Runs a coroutine to its next yield and records what it waits for.
        /// </summary>
        static void Advance(Coroutine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(r.owner, "coroutine", e);
                    more = false;
                    r.stack.Clear();
                }
                if (!more)
                {
                    if (r.stack.Count > 0) r.stack.Pop();
                    continue;
                }
                r.resumeFrame = frame + 1;
                r.resumeTime = 0;
                if (top.Current is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                // Any other yielded value, a Coroutine included, resumes on the next frame here;
                // in Unity, yielding a Coroutine waits until that coroutine has finished.
                if (top.Current is WaitForSeconds wait) r.resumeTime = time + wait.seconds;
                else if (top.Current is WaitForEndOfFrame) r.endOfFrame = true;
                return;
            }
            routines.Remove(r);
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add((target, method, time + delay));
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == target && i.method == method);
        }

        /// <summary>
        /// Calls a message by name, private ones included, as Unity does; an exception is logged and play goes on.
        /// </summary>
        static object Send(MonoBehaviour m, string name, params object[] args)
        {
            var key = (m.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = m.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                }
                methods[key] = method;
            }
            try
            {
                return method?.Invoke(m, args);
            }
            catch (TargetInvocationException e)
            {
                Report(m, name, e.InnerException);
                return null;
            }
        }

        static void Report(MonoBehaviour m, string where, Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + m.GetType().Name + "." + where + ")" + e.StackTrace?.Split('\n')[0]);
        }
    }
}
