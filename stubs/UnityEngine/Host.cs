// Stand-in of the Unity engine: the player loop, scene loading, Application, Time, Debug, PlayerPrefs
// and Resources. Host is the part that the example (the host program) drives.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        static bool building;
        internal static int pendingLevel = -1;
        internal static float time;

        public static bool quit { get; internal set; }

        /// <summary>Forgets every object, scene, key and input: a new start of the player.</summary>
        public static void Reset()
        {
            objects.Clear();
            scenes.Clear();
            destroys.Clear();
            pendingLevel = -1;
            time = 0;
            quit = false;
            PlayerPrefs.prefs = null;
            Input.EndFrame();
        }

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>Keeps an object and its children out of the scene, as a prefab asset.</summary>
        public static GameObject Prefab(GameObject prefab)
        {
            foreach (Transform t in prefab.GetComponentsInChildren<Transform>())
            {
                t.gameObject.inScene = false;
                objects.Remove(t.gameObject);
            }
            return prefab;
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(o => !o.destroyed && o.activeInHierarchy).ToList();

        /// <summary>Unloads all but the objects kept by DontDestroyOnLoad, builds the scene, then wakes it.</summary>
        public static void Load(int index)
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.persistent).ToList()) DestroyNow(o);
            Application.loadedLevel = index;
            building = true;
            scenes[index].build();
            building = false;
            foreach (GameObject o in objects.ToList()) Awaken(o);
        }

        /// <summary>Awake for each component of an active object not yet woken, even a disabled one.</summary>
        internal static void Awaken(GameObject o)
        {
            if (building || !o.inScene || o.destroyed || !o.activeInHierarchy) return;
            foreach (Component c in o.components.ToList())
            {
                if (c.awoken) continue;
                c.awoken = true;
                Call(c, "Awake");
            }
            foreach (Transform child in o.transform.children.ToList()) Awaken(child.gameObject);
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        static void Call(Component c, string message)
        {
            if (c.destroyed) return;
            if (!messages.TryGetValue((c.GetType(), message), out MethodInfo method))
                messages[(c.GetType(), message)] = method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            Logged(() =>
            {
                method?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
                return true;
            });
        }

        /// <summary>Runs one script's message; what it throws is logged, as Unity does, and the frame goes on.</summary>
        static bool Logged(Func<bool> message)
        {
            try
            {
                return message();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
        }

        static List<Behaviour> Running() => Live().SelectMany(o => o.components.OfType<Behaviour>()).ToList();

        /// <summary>
        /// One frame in Unity's order: Start for behaviours enabled since the last frame, Update, the
        /// coroutines, LateUpdate, then the due destroys and a pending level load.
        /// </summary>
        public static void Frame()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (Behaviour b in Running().Where(b => !b.started && b.isActiveAndEnabled))
                {
                    b.started = again = true;
                    Call(b, "Start");
                }
            }
            foreach (Behaviour b in Running().Where(b => b.started && b.isActiveAndEnabled)) Call(b, "Update");
            foreach (MonoBehaviour b in Running().OfType<MonoBehaviour>())
                foreach (var routine in b.coroutines.ToList())
                    if (!b.destroyed && !Logged(routine.MoveNext)) b.coroutines.Remove(routine);
            foreach (Behaviour b in Running().Where(b => b.started && b.isActiveAndEnabled)) Call(b, "LateUpdate");
            time += Time.deltaTime;
            foreach (var d in destroys.Where(d => d.due <= time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
            Input.EndFrame();
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                Load(level);
            }
        }

        internal static void Destroy(Object target, float delay)
        {
            if (target != null) destroys.Add((target, time + delay));
        }

        static void DestroyNow(Object target)
        {
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components) c.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            target.destroyed = true;
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; }

        public static bool isMobilePlatform => false;

        public static string version => "1.0";

        public static int loadedLevel { get; internal set; }

        /// <summary>Loads at the end of the frame; an unknown name is logged and loads nothing.</summary>
        public static void LoadLevel(string name)
        {
            int index = Host.SceneIndex(name);
            if (index < 0) Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the build settings");
            else LoadLevel(index);
        }

        public static void LoadLevel(int index) => Host.pendingLevel = index;

        public static void Quit() => Host.quit = true;
    }

    public static class Time
    {
        /// <summary>A fixed step of 50 frames a second.</summary>
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    /// <summary>Int and float keys kept in a file in persistentDataPath, so the next run sees them.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> prefs;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string[] line in File.ReadAllLines(FilePath).Select(l => l.Split('\t')))
                        prefs[line[0]] = line[1] == "int" ? (object)int.Parse(line[2], CultureInfo.InvariantCulture) : float.Parse(line[2], CultureInfo.InvariantCulture);
                return prefs;
            }
        }

        static void Save() => File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t" + ((IFormattable)p.Value).ToString("R", CultureInfo.InvariantCulture)));

        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static int GetInt(string key) => Prefs.TryGetValue(key, out object v) && v is int i ? i : 0;

        public static float GetFloat(string key) => Prefs.TryGetValue(key, out object v) && v is float f ? f : 0;

        public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }

        public static void SetFloat(string key, float value) { Prefs[key] = value; Save(); }

        public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
    }

    public static class Resources
    {
        /// <summary>A TextAsset read from the Resources folder beside the build, whatever its extension.</summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Directory.GetFiles(folder, path + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }
}
