// Stand-in for the engine: the frame loop, virtual time, coroutines, scenes, input and the
// application. Deterministic: frames of 1/60 s, fixed steps of 0.02 s, no wall clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's handle on the stand-in engine: scenes, prefabs, frames and printed events.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static Action<string> Output = Console.WriteLine;
        public static bool quit;
        public static int frameCount;
        internal static double time;
        static double fixedTime;
        static readonly List<GameObject> all = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        internal static string nextScene;
        static bool building;
        static int version, cachedVersion = -1;
        static List<GameObject> cachedObjects;
        static readonly Dictionary<Type, object> cachedComponents = new Dictionary<Type, object>();

        /// <summary>Marks the scene's object lists as changed.</summary>
        internal static void Changed()
        {
            version++;
        }

        public static void Print(string line)
        {
            Output(line);
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Keeps an object outside any scene: never updated, found or destroyed by a load.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.outsideScene = true;
            Changed();
            return go;
        }

        internal static void Register(GameObject go)
        {
            all.Add(go);
            Changed();
        }

        static GameObject Root(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }

        internal static bool IsLive(GameObject go)
        {
            return !go.destroyed && !Root(go).outsideScene;
        }

        /// <summary>Every active object of the loaded scene, in creation order.</summary>
        internal static List<GameObject> Objects()
        {
            if (cachedVersion != version)
            {
                cachedObjects = all.Where(go => go.activeInHierarchy && IsLive(go)).ToList();
                cachedComponents.Clear();
                cachedVersion = version;
            }
            return cachedObjects;
        }

        /// <summary>Every component of the type on the active objects of the loaded scene.</summary>
        public static IEnumerable<T> Components<T>()
        {
            List<GameObject> objects = Objects();
            if (!cachedComponents.TryGetValue(typeof(T), out object found))
            {
                found = objects.SelectMany(go => go.components.OfType<T>()).ToList();
                cachedComponents[typeof(T)] = found;
            }
            return (List<T>)found;
        }

        static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                if (activeOnly && !child.gameObject.activeSelf) continue;
                foreach (GameObject g in Tree(child.gameObject, activeOnly)) yield return g;
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (building) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        /// <summary>Runs Awake (the first time) and OnEnable on an object that has become active.</summary>
        internal static void Awaken(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (GameObject g in Tree(go, true).ToList())
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (g.activeInHierarchy && !mb.destroyed) Wake(mb);
                }
            }
        }

        /// <summary>Runs OnDisable and stops the coroutines and Invokes of an object that went inactive.</summary>
        internal static void Sleep(GameObject go)
        {
            foreach (GameObject g in Tree(go, true).ToList())
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    coroutines.RemoveAll(c => c.owner == mb);
                    invokes.RemoveAll(i => i.owner == mb);
                    if (mb.awoken && mb.enabled) Call(mb, "OnDisable", null);
                }
            }
        }

        /// <summary>Wakes or puts to sleep a scene object whose activation or parent changed.</summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!IsLive(go)) return;
            if (!wasActive && go.activeInHierarchy) Awaken(go);
            if (wasActive && !go.activeInHierarchy) Sleep(go);
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Sends a message; a script's exception is printed, as the engine logs it, and play goes on.</summary>
        internal static void Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null || mb.destroyed) return;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException;
                string where = (inner.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
                Print("exception: " + inner.GetType().Name + ": " + inner.Message + " " + where);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                co.done = true;
                Print("exception: " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim());
                return;
            }
            object current = co.routine.Current;
            co.frame = frameCount;
            co.resumeAt = current is WaitForSeconds w ? time + w.seconds : 0;
            co.waitingOn = current as YieldInstruction;
            if (current is IEnumerator nested) co.waitingOn = StartCoroutine(co.owner, nested);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, time + delay));
        }

        internal static void ScheduleDestroy(Object obj, double at)
        {
            destroys.Add((obj, at));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && IsLive(go)) Sleep(go);
                foreach (GameObject g in Tree(go, false).ToList())
                {
                    foreach (Component c in g.components.ToList()) Finish(c);
                    g.destroyed = true;
                    all.Remove(g);
                    Changed();
                }
                go.transform.SetParentLocal(null);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable", null);
                Finish(c);
                c.gameObject.components.Remove(c);
                Changed();
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Finish(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                Call(mb, "OnDestroy", null);
                coroutines.RemoveAll(co => co.owner == mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.destroyed = true;
        }

        /// <summary>Destroys the loaded scene and builds the one registered under the name.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in all.ToList())
            {
                if (go.transform.parent == null && !go.destroyed && !go.outsideScene) DestroyNow(go);
            }
            all.RemoveAll(go => Root(go).outsideScene);
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            loading.Clear();
            nextScene = null;
            Application.loadedLevelName = name;
            Print("scene: " + name);
            building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in all.ToList())
            {
                if (go.transform.parent == null && IsLive(go)) Awaken(go);
            }
        }

        /// <summary>One frame of 1/60 s: Start, fixed steps, Update, coroutines and Invokes, per-frame
        /// engine work, then end-of-frame destruction and scene switch.</summary>
        public static void Step()
        {
            frameCount++;
            Input.NextFrame();
            float scale = Time.timeScale;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * scale;
            time += FrameTime * scale;

            // Start, FixedUpdate and Update reach objects in creation order and, within an object,
            // in component order. Unity sets no such order unless a script execution order is
            // configured.
            foreach (MonoBehaviour mb in Components<MonoBehaviour>())
            {
                if (!mb.started && mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }

            while (fixedTime + Time.fixedDeltaTime <= time + 1e-9)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in Components<MonoBehaviour>())
                {
                    if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, "FixedUpdate", null);
                }
                Physics2D.Step();
            }
            Time.deltaTime = FrameTime * scale;

            foreach (MonoBehaviour mb in Components<MonoBehaviour>())
            {
                if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, "Update", null);
            }

            foreach (Coroutine co in coroutines.ToList())
            {
                if (!coroutines.Contains(co)) continue;
                if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(co);
                    continue;
                }
                if (co.frame >= frameCount || time < co.resumeAt - 1e-9 || (co.waitingOn != null && co.waitingOn.keepWaiting)) continue;
                Advance(co);
                if (co.done) coroutines.Remove(co);
            }
            foreach (var inv in invokes.ToList())
            {
                if (time < inv.at - 1e-9) continue;
                invokes.Remove(inv);
                if (!inv.owner.destroyed && inv.owner.gameObject.activeInHierarchy) Call(inv.owner, inv.method, null);
            }

            foreach (Component c in Components<Component>()) c.OnFrame();

            foreach (var d in destroys.ToList())
            {
                if (time < d.at - 1e-9) continue;
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            // An async load with activation allowed completes at the end of the same frame that
            // asked for it. In Unity, an async load finishes in a later frame.
            AsyncOperation ready = loading.FirstOrDefault(op => op.allowSceneActivation);
            string target = ready != null ? ready.sceneName : nextScene;
            if (target != null)
            {
                LoadScene(target);
                if (ready != null) ready.isDone = true;
            }
        }

        /// <summary>Runs frames for the given seconds of real time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !quit; i++) Step();
        }

        /// <summary>The app goes to the background and comes back.</summary>
        public static void ApplicationPause()
        {
            foreach (MonoBehaviour mb in Components<MonoBehaviour>()) Call(mb, "OnApplicationPause", true);
            foreach (MonoBehaviour mb in Components<MonoBehaviour>()) Call(mb, "OnApplicationPause", false);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        public static float time
        {
            // This always gives the frame's time, even inside FixedUpdate. Unity returns
            // Time.fixedTime there.
            get { return (float)Engine.time; }
        }
    }

    public class YieldInstruction
    {
        internal virtual bool keepWaiting
        {
            get { return false; }
        }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal YieldInstruction waitingOn;
        internal double resumeAt;
        internal int frame;
        internal bool done;

        internal override bool keepWaiting
        {
            get { return !done; }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }

        internal override bool keepWaiting
        {
            get { return !isDone; }
        }
    }

    public static class Application
    {
        public static string loadedLevelName = "";

        public static void LoadLevel(string name)
        {
            Engine.nextScene = name;
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            var op = new AsyncOperation { sceneName = levelName };
            Engine.loading.Add(op);
            return op;
        }

        public static void OpenURL(string url)
        {
            // The URL is only printed. Unity's OpenURL opens it.
            Engine.Print("url: " + url);
        }

        public static void Quit()
        {
            Engine.Print("quit");
            Engine.quit = true;
        }
    }

    /// <summary>Keys and touches, fed by the host: a key or touch is held until the host lets it go.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static HashSet<string> last = new HashSet<string>();
        static HashSet<string> down = new HashSet<string>();
        static HashSet<string> up = new HashSet<string>();

        public static void SetKey(string name, bool pressed)
        {
            if (pressed) held.Add(name.ToLower());
            else held.Remove(name.ToLower());
        }

        internal static void NextFrame()
        {
            down = new HashSet<string>(held.Except(last));
            up = new HashSet<string>(last.Except(held));
            last = new HashSet<string>(held);
        }

        public static bool GetKey(string name)
        {
            return last.Contains(name.ToLower());
        }

        public static bool GetKeyDown(string name)
        {
            return down.Contains(name.ToLower());
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(key.ToString());
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown("mouse" + button);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey("mouse" + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return up.Contains("mouse" + button);
        }
    }
}

namespace UnityEngine.SceneManagement
{
}
