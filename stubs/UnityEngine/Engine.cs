// Stand-in for the part of Unity's player that runs scenes: the scene list, loading, the frame loop
// with its fixed steps, Instantiate and Destroy. The host (the start, or a test) drives it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static HashSet<Object> pendingDestroy = new HashSet<Object>();
        internal static bool loading;
        internal static int frameCount;
        internal static int pendingLevel = -1;
        static float fixedTime;
        static readonly RenderTexture source = new RenderTexture(), destination = new RenderTexture();

        static readonly List<Action> uiEvents = new List<Action>();
        public static List<Action> Scenes = new List<Action>();
        public static bool quit;

        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(g => g.inScene && !g.destroyed).ToList(); } }

        // What searches and the physics see: the active objects of the loaded scene.
        internal static IEnumerable<GameObject> ActiveObjects { get { return SceneObjects.Where(g => g.activeInHierarchy); } }

        // Starts afresh: time, keys, log and the PlayerPrefs file at prefsPath.
        public static void Boot(string prefsPath, params Action[] scenes)
        {
            Scenes = scenes.ToList();
            Time.time = fixedTime = 0;
            Time.timeScale = 1;
            Input.Reset();
            uiEvents.Clear();
            Debug.lines.Clear();
            quit = false;
            PlayerPrefs.Load(prefsPath);
        }

        // Takes the object and its children out of the scene: no messages, never found.
        public static GameObject MakePrefab(GameObject prefab)
        {
            foreach (GameObject g in prefab.Hierarchy()) g.inScene = false;
            return prefab;
        }

        public static void LoadScene(int index)
        {
            IEnumerable<GameObject> old = SceneObjects;
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.gameObject.inScene && b.awoken) b.Message("OnDestroy");
            foreach (GameObject g in old) g.destroyedSelf = true;
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            Physics.touching.Clear();
            pendingLevel = -1;
            loading = true;
            try
            {
                Scenes[index]();
            }
            finally
            {
                loading = false;
            }
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.gameObject.inScene && b.gameObject.activeInHierarchy) Activate(b);
        }

        internal static void Activate(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                b.Message("Awake");
            }
            if (b.enabled && !b.destroyed) b.Message("OnEnable");
        }

        // Enabled, not destroyed, and on an active object of the scene.
        static bool Live(MonoBehaviour b)
        {
            return b.enabled && !b.destroyed && b.gameObject.inScene && b.gameObject.activeInHierarchy;
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return behaviours.ToList().Where(b => b.started && Live(b));
        }

        public static void Frame(float dt)
        {
            frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour b in behaviours.ToList())
                    if (!b.started && Live(b))
                    {
                        any = b.started = true;
                        b.Message("Start");
                    }
            }
            float frameDelta = Time.deltaTime;
            while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-4f)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour b in Running()) b.Message("FixedUpdate");
                Physics.Step();
                DestroyPending();
            }
            Time.deltaTime = frameDelta;
            foreach (Action e in uiEvents.ToList()) e();
            uiEvents.Clear();
            // Only Update is sent after the UI events; Unity would also call LateUpdate on each
            // enabled behaviour after Update.
            foreach (MonoBehaviour b in Running()) b.Message("Update");
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && c.Due && !c.Step()) c.Stop();
            GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
            if (cam != null)
                foreach (MonoBehaviour b in cam.GetComponentsInChildren<MonoBehaviour>())
                    if (b.started && b.enabled) b.Message("OnRenderImage", source, destination);
            DestroyPending();
            if (pendingLevel >= 0) LoadScene(pendingLevel);
        }

        // A UI event (a button's persistent call) runs first in the next frame's Update, as the event system's do.
        public static void Post(Action uiEvent) { uiEvents.Add(uiEvent); }

        // Runs that much game time in frames of 1/60 s.
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60) && !quit; i++) Frame(1 / 60f);
        }

        internal static Coroutine Begin(Coroutine c)
        {
            if (c.Step()) coroutines.Add(c);
            else c.done = true;
            return c;
        }

        static void DestroyPending()
        {
            foreach (Object o in pendingDestroy.ToList())
            {
                if (o.destroyed) continue;
                if (o is GameObject g)
                {
                    List<GameObject> all = g.Hierarchy().ToList();
                    foreach (MonoBehaviour b in all.SelectMany(x => x.components).OfType<MonoBehaviour>().ToList())
                        if (b.awoken) b.Message("OnDestroy");
                    foreach (GameObject x in all) x.destroyedSelf = true;
                    g.transform.SetParent(null);
                }
                else
                {
                    if (o is MonoBehaviour b && b.awoken) b.Message("OnDestroy");
                    o.destroyedSelf = true;
                    ((Component)o).gameObject.components.Remove((Component)o);
                }
            }
            pendingDestroy.Clear();
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.owner.destroyed);
        }

        // Instantiate: copies the whole hierarchy; references inside it point at the copies.
        internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            bool wasLoading = loading;
            loading = true;
            foreach (GameObject g in root.Hierarchy().ToList())
            {
                GameObject copy = new GameObject(g.name) { tag = g.tag, isStatic = g.isStatic };
                if (!g.activeSelf) copy.SetActive(false);
                map[g] = copy;
                map[g.transform] = copy.transform;
                foreach (Component c in g.components.Where(c => !(c is Transform)))
                    map[c] = copy.AddComponent(c.GetType());
            }
            Func<object, object> Map = null;
            Map = v =>
            {
                if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
                if (v is Array a)
                {
                    Array n = (Array)a.Clone();
                    for (int i = 0; i < n.Length; i++) n.SetValue(Map(a.GetValue(i)), i);
                    return n;
                }
                return v;
            };
            foreach (KeyValuePair<object, object> p in map.ToList())
                if (p.Key is Component c) ((Component)p.Value).CopyFrom(c, Map);
            loading = wasLoading;
            GameObject result = (GameObject)map[root];
            result.name = root.name + "(Clone)";
            if (position.HasValue) result.transform.position = position.Value;
            if (rotation.HasValue) result.transform.rotation = rotation.Value;
            if (!loading)
                foreach (GameObject g in result.Hierarchy().Where(x => x.activeInHierarchy).ToList())
                    foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Activate(b);
            return (Object)map[original];
        }
    }

    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    /// <summary>
    /// Only these five keys exist, unlike Unity's KeyCode, which names every key, so other names
    /// fail to parse.
    /// </summary>
    public enum KeyCode { W, A, S, D, U }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static List<(KeyCode, bool)> changes = new List<(KeyCode, bool)>();

        public static void Press(KeyCode key) { changes.Add((key, true)); }

        public static void Release(KeyCode key) { changes.Add((key, false)); }

        internal static void Reset()
        {
            held.Clear();
            changes.Clear();
            NextFrame();
        }

        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            foreach ((KeyCode key, bool pressed) in changes)
            {
                if (pressed && held.Add(key)) down.Add(key);
                if (!pressed && held.Remove(key)) up.Add(key);
            }
            changes.Clear();
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
    }

    public static class Application
    {
        public static void LoadLevel(int index) { Engine.pendingLevel = index; }

        public static void Quit() { Engine.quit = true; }

        // The system would open the link: the stand-in prints it.
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720, unlike Unity, which reports the actual window.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Debug
    {
        public static readonly List<string> lines = new List<string>();

        /// <summary>
        /// Messages are only kept in lines for the host to print; Unity writes them to the console
        /// and the player log.
        /// </summary>
        public static void Log(object message) { lines.Add(message == null ? "Null" : message.ToString()); }

        public static void LogException(Exception e)
        {
            // Keeps only the first stack line, where Unity logs the whole trace.
            lines.Add(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        }

        // Gizmos are the editor's: nothing is drawn.
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    // Kept in a text file, a key a line, written on each change.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        static string path;

        internal static void Load(string file)
        {
            path = file;
            values = new Dictionary<string, int>();
            if (!System.IO.File.Exists(file)) return;
            foreach (string line in System.IO.File.ReadAllLines(file))
            {
                int eq = line.LastIndexOf('=');
                if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            // Unity keeps changes in memory until Save or quit; this stub writes the file on every
            // set.
            Save();
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        public static void Save()
        {
            if (path != null) System.IO.File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
