// Stand-in for the Unity engine's player loop and scene loading (UnityEngine, UnityEngine.SceneManagement):
// Awake/OnEnable, Start (a coroutine when it returns IEnumerator), Update, Invoke timers and LateUpdate,
// on scaled time. EngineLoop is for the host and the tests; the scripts never call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> pending = new List<Component>();
        private static readonly List<Timer> timers = new List<Timer>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static int building;
        private static int frame;
        internal static double time;

        private class Timer { public MonoBehaviour Target; public MethodInfo Method; public double Due; public float Rate; }

        private class Routine { public MonoBehaviour Owner; public IEnumerator Body; public double Due; public int Frame; }

        /// <summary>Awake and OnEnable of what the action creates or activates wait until it returns, as while a scene loads.</summary>
        internal static void Build(Action action)
        {
            building++;
            try
            {
                action();
            }
            finally
            {
                building--;
            }
            while (building == 0 && pending.Count > 0)
            {
                List<Component> woken = pending.Distinct().ToList();
                pending.Clear();
                foreach (MonoBehaviour script in woken.OfType<MonoBehaviour>())
                {
                    if (!script.gameObject.activeInHierarchy)
                        continue;
                    if (!script.awoken)
                    {
                        script.awoken = true;
                        Call(script, "Awake");
                    }
                    if (script.enabled && script.gameObject.activeInHierarchy)
                        Call(script, "OnEnable");
                }
            }
        }

        internal static void Wake(Component c) => pending.Add(c);

        internal static void Wake(GameObject go)
        {
            pending.AddRange(go.components);
            foreach (Transform child in go.transform.children.Where(t => t.gameObject.activeSelf))
                Wake(child.gameObject);
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (!methods.TryGetValue((type, name, parameters), out MethodInfo found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                methods[(type, name, parameters)] = found;
            }
            return found;
        }

        private static object Call(MonoBehaviour script, string name) => Method(script.GetType(), name, 0)?.Invoke(script, null);

        internal static void AddTimer(MonoBehaviour target, string name, float delay, float rate) =>
            timers.Add(new Timer { Target = target, Method = Method(target.GetType(), name, 0), Due = time + delay, Rate = rate });

        private static bool Live(MonoBehaviour script) => !script.destroyed && script.gameObject.activeInHierarchy;

        private static bool Due(double due) => due <= time + 1e-6;

        /// <summary>Runs frames of 1/60 s each; Time.deltaTime is that scaled by Time.timeScale.</summary>
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                frame++;
                Time.deltaTime = FrameTime * Time.timeScale;
                time += Time.deltaTime;
                List<MonoBehaviour> scripts = objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
                foreach (MonoBehaviour script in scripts.Where(s => Live(s) && s.enabled && s.awoken && !s.started).ToList())
                {
                    script.started = true;
                    if (Call(script, "Start") is IEnumerator body)
                        Step(new Routine { Owner = script, Body = body });
                }
                foreach (MonoBehaviour script in scripts.Where(s => s.started))
                    if (Live(script) && script.enabled)
                        Call(script, "Update");
                foreach (Timer timer in timers.ToList())
                {
                    if (timer.Target.destroyed)
                        timers.Remove(timer);
                    else if (Due(timer.Due) && Live(timer.Target))
                    {
                        if (timer.Rate > 0)
                            timer.Due += timer.Rate;
                        else
                            timers.Remove(timer);
                        timer.Method.Invoke(timer.Target, null);
                    }
                }
                foreach (Routine routine in routines.ToList())
                    if (routine.Owner.destroyed)
                        routines.Remove(routine);
                    else if (routine.Frame < frame && Due(routine.Due) && Live(routine.Owner))
                        Step(routine);
                foreach (MonoBehaviour script in scripts.Where(s => s.started))
                    if (Live(script) && script.enabled)
                        Call(script, "LateUpdate");
            }
        }

        private static void Step(Routine routine)
        {
            routines.Remove(routine);
            if (routine.Body.MoveNext())
            {
                // Only WaitForSeconds delays a routine here; any other yielded value, a nested
                // IEnumerator or Coroutine too, resumes it the next frame, unlike Unity, which
                // waits for such a routine to finish.
                routine.Due = time + ((routine.Body.Current as WaitForSeconds)?.seconds ?? 0);
                routine.Frame = frame;
                routines.Add(routine);
            }
        }

        /// <summary>Destroys every object, kept ones too, and clears time, timers and prefs: a fresh start for a test.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
                go.DestroyTree();
            timers.Clear();
            routines.Clear();
            time = 0;
            Time.timeScale = 1;
            AudioListener.pause = false;
            Input.acceleration = new Vector3(0, 0);
            PlayerPrefs.DeleteAll();
        }

        internal static void Load(SceneManagement.Scene scene, Action build)
        {
            foreach (GameObject go in objects.Where(go => go.transform.parent == null && !go.kept).ToList())
                go.DestroyTree();
            SceneManagement.SceneManager.active = scene;
            Build(build);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly List<(string Name, Action Build)> scenes = new List<(string, Action)>();
        internal static Scene active;

        /// <summary>For the host: adds the next scene in build order, made by the given action.</summary>
        public static void AddToBuild(string name, Action build) => scenes.Add((name, build));

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// The scene is loaded before this returns, while Unity completes a LoadScene only in the
        /// next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => EngineLoop.Load(new Scene { name = scenes[sceneBuildIndex].Name }, scenes[sceneBuildIndex].Build);

        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.Name == sceneName));

        /// <summary>
        /// Synchronous and returning nothing here; Unity loads over later frames and returns an
        /// AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex) => LoadScene(sceneBuildIndex);

        public static void LoadSceneAsync(string sceneName) => LoadScene(sceneName);
    }
}
