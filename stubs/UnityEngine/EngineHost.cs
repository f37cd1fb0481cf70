// Stand-in for the Unity engine: the host's frame loop, messages, coroutines, timers, destroys and
// scene loads, driven by the example and the tests; also Time and SceneManager. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
    }

    public static class EngineHost
    {
        class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float at, repeat;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        static bool loading;
        static float fixedTime;

        public static int frameCount { get; private set; }
        public static string loadedScene { get; private set; }
        public static readonly List<string> sceneNames = new List<string>();

        // The host registers how each scene's objects are built, since scenes are not written.
        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneNames.Add(name);
            scenes[name] = build;
        }

        internal static void LoadScene(string name) { pendingScene = name; }

        // Advances the game by the given real time in frames of 0.02 s.
        public static void Step(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Frame(0.02f);
        }

        public static void Frame(float dt)
        {
            frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            float scaled = dt * Time.timeScale;
            RunStarts();
            fixedTime += scaled;
            // Unity caps how many fixed steps one frame can catch up on through
            // Time.maximumDeltaTime; this stub has no such cap, so a long dt runs every fixed step
            // that is due.
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                // Time.time does not move during the fixed steps, so FixedUpdate reads the time of
                // the frame before, whereas in Unity Time.time inside FixedUpdate gives the fixed
                // time.
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                Physics.Step();
                Resume(true);
            }
            Time.deltaTime = scaled;
            Time.time += scaled;
            Send("Update");
            Resume(false);
            foreach (Timer timer in timers.ToArray())
            {
                if (timer.owner == null) timers.Remove(timer);
                else if (Time.time >= timer.at - 1e-5f)
                {
                    if (timer.repeat > 0) timer.at += timer.repeat;
                    else timers.Remove(timer);
                    Call(timer.owner, timer.method, null);
                }
            }
            Send("LateUpdate");
            foreach (var pending in pendingDestroys.ToArray())
                if (Time.time >= pending.Value - 1e-5f && pendingDestroys.Remove(pending)) DestroyNow(pending.Key);
            if (pendingScene != null) DoLoadScene();
        }

        // Destroys every object, as a new start of the host does; registered scenes stay.
        public static void Reset()
        {
            Unload();
            pendingScene = loadedScene = null;
            Time.timeScale = 1f;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = fixedTime = 0f;
        }

        static void Unload()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            coroutines.Clear();
            timers.Clear();
            pendingDestroys.Clear();
            Physics.Clear();
        }

        static void DoLoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            Unload();
            loadedScene = name;
            loading = true;
            // A scene name that was never registered throws KeyNotFoundException here, after
            // Unload has already destroyed the current objects; Unity logs an error instead and
            // keeps the current scene.
            try { scenes[name](); }
            finally { loading = false; }
            // The whole scene is deserialised before any Awake runs.
            foreach (GameObject go in objects) foreach (Component c in go.components) Object.Fill(c);
            foreach (GameObject go in objects.ToArray()) foreach (Component c in go.components.ToArray()) Wake(c);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static GameObject[] Objects() { return objects.Where(go => !go.destroyed).ToArray(); }

        // Awake and OnEnable for a new script of an object active in the hierarchy; OnEnable alone
        // for one that is enabled again.
        internal static void Wake(Component component, bool again = false)
        {
            if (loading || !(component is MonoBehaviour script) || script.destroyed || !script.gameObject.activeInHierarchy) return;
            if (!script.awoken)
            {
                script.awoken = true;
                Object.Fill(script);
                Call(script, "Awake", null);
            }
            else if (!again) return;
            if (script.enabled && script.gameObject.activeInHierarchy) Call(script, "OnEnable", null);
        }

        internal static void Activated(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) Wake(c, true);
            foreach (Transform child in go.transform.children.ToArray()) Activated(child.gameObject);
        }

        // OnDisable for every enabled script under an object about to leave the hierarchy; its
        // coroutines stop.
        internal static void Deactivating(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour script in go.GetComponentsInChildren<MonoBehaviour>())
            {
                coroutines.RemoveAll(co => co.owner == script);
                if (script.awoken && script.enabled) Call(script, "OnDisable", null);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (behaviour is MonoBehaviour script && script.awoken && script.gameObject.activeInHierarchy)
                Call(script, script.enabled ? "OnEnable" : "OnDisable", null);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj != null) pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                Deactivating(go);
                foreach (MonoBehaviour script in go.GetComponentsInChildren<MonoBehaviour>(true))
                    if (script.awoken) Call(script, "OnDestroy", null);
                go.transform.SetParent(null, false);
                foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components) c.destroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour script && script.awoken)
                {
                    coroutines.RemoveAll(co => co.owner == script);
                    if (script.enabled && script.gameObject.activeInHierarchy) Call(script, "OnDisable", null);
                    Call(script, "OnDestroy", null);
                }
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<MonoBehaviour>()
                    .Where(s => s.awoken && !s.started && s.enabled).ToArray();
                if (pending.Length == 0) return;
                foreach (MonoBehaviour script in pending)
                {
                    if (script.started || !script.enabled || !script.gameObject.activeInHierarchy) continue;
                    script.started = true;
                    Call(script, "Start", null);
                }
            }
        }

        static void Send(string message)
        {
            foreach (GameObject go in objects.ToArray())
                foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray())
                    if (script.started && script.enabled && !script.destroyed && go.activeInHierarchy) Call(script, message, null);
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            string key = type.FullName + "." + name + "/" + parameters;
            if (methods.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[key] = found;
        }

        // Calls a message by name, with the argument where the method takes one; an exception is
        // logged and the game goes on, as in the engine.
        internal static bool Call(MonoBehaviour script, string name, object argument)
        {
            MethodInfo method = argument == null ? Method(script.GetType(), name, 0) : Method(script.GetType(), name, 1) ?? Method(script.GetType(), name, 0);
            if (method == null) return false;
            try
            {
                object result = method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { argument });
                if (result is IEnumerator routine) StartCoroutine(script, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        static void Resume(bool fixedStep)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || fixedStep != co.wait is WaitForFixedUpdate) continue;
                if (!fixedStep && (co.lastFrame == frameCount || co.wait is WaitForSeconds && Time.time < co.resumeAt - 1e-5f)) continue;
                Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = frameCount;
            try
            {
                co.done = co.owner == null || !co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                co.done = true;
            }
            if (co.done) return;
            co.wait = co.routine.Current;
            if (co.wait is WaitForSeconds wait) co.resumeAt = Time.time + wait.seconds;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            timers.Add(new Timer { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is replaced at the end of the frame.
        public static void LoadScene(string sceneName) { EngineHost.LoadScene(sceneName); }
    }
}
