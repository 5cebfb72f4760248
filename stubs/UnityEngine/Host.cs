// Stand-in for the Unity engine's player loop and services: the host's part (frames, input, scenes, device), Time, Input,
// Screen, Application, Debug, PlayerPrefs, JsonUtility, Resources, Social and AndroidJavaClass.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
    /// What a host program does to run the scripts: frames, input, scenes, prefabs and the device.
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static int activeScene = -1, pendingScene = -1;
        internal static UnityAction<Scene, LoadSceneMode> sceneLoaded;
        static double fixedAccumulator;

        /// What the game asked of the device: to quit, to open an address, to show the leaderboard.
        public static bool quitRequested;
        public static List<string> openedUrls = new List<string>();
        public static int leaderboardShown;
        /// Exceptions thrown by scripts; as the engine does, they are printed and the frame goes on.
        public static List<Exception> errors = new List<Exception>();

        internal static void Report(Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine(e);
        }

        /// One frame of the given seconds.
        public static void Frame(float seconds = 1f / 60)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.realtimeSinceStartup += seconds;
            float delta = seconds * Time.timeScale;
            Time.deltaTime = delta;
            Time.time += delta;
            Starts();
            if (Time.timeScale > 0 && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator += delta;
                // No cap: a long frame runs every fixed step it covers, whereas Unity caps a
                // frame's time at Time.maximumDeltaTime, a third of a second by default.
                while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-5)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    // Only deltaTime changes for the fixed steps; Time.time keeps the frame's end
                    // value, whereas Unity returns Time.fixedTime from Time.time inside
                    // FixedUpdate.
                    Time.deltaTime = Time.fixedDeltaTime;
                    Each("FixedUpdate");
                    Physics.Step(Time.fixedDeltaTime);
                }
                Time.deltaTime = delta;
            }
            // Frame itself sends no LateUpdate, which Unity calls every frame after Update and the
            // coroutines.
            Each("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                    c.done = true;
                if (!c.done && !c.Waiting)
                    c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Invocation i in invokes.ToArray())
            {
                if (!i.owner)
                    invokes.Remove(i);
                else if (Time.time >= i.due)
                {
                    if (i.repeat > 0)
                        i.due += i.repeat;
                    else
                        invokes.Remove(i);
                    if (i.owner.gameObject.activeInHierarchy)
                        i.owner.Call(i.method);
                }
            }
            foreach (GameObject go in objects.ToArray())
                if (go.InScene && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        c.Advance(delta);
            foreach (var d in destroyQueue.ToArray())
                if (d.Value <= Time.time)
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.Key);
                }
            foreach (AsyncOperation op in loads.ToArray())
            {
                if (op.progress < 0.9f)
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadScene(op.scene);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            if (pendingScene >= 0)
            {
                int s = pendingScene;
                pendingScene = -1;
                LoadScene(s);
            }
        }

        /// Frames of the given step until the seconds have passed.
        public static void Run(float seconds, float step = 1f / 60)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0 && !quitRequested; i--)
                Frame(step);
        }

        static void Starts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (!b.started && b.awoken && b.gameObject.InScene && b.isActiveAndEnabled)
                    {
                        b.started = true;
                        any = true;
                        b.Call("Start");
                    }
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.gameObject.InScene && b.isActiveAndEnabled)
                    b.Call(message);
        }

        /// Awake and OnEnable (on) or OnDisable (off) for the behaviours of an object and its active children.
        internal static void Broadcast(GameObject go, bool on)
        {
            foreach (Component c in go.components.ToArray())
            {
                var b = c as MonoBehaviour;
                if (b == null || b.destroyed)
                    continue;
                if (on)
                    b.Wake();
                else if (b.enabledState)
                    b.SetEnabledState(false);
            }
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf)
                    Broadcast(t.gameObject, on);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            var go = o as GameObject;
            if (go == null)
            {
                var c = (Component)o;
                var b = c as MonoBehaviour;
                if (b != null && b.enabledState)
                    b.SetEnabledState(false);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                behaviours.Remove(b);
                return;
            }
            if (go.InScene && go.activeInHierarchy)
                Broadcast(go, false);
            foreach (Transform t in go.transform.children.ToArray())
                DestroyNow(t.gameObject);
            go.transform.SetParent(null, false);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                behaviours.Remove(c as MonoBehaviour);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        /// Marks an object and its children as an asset outside the scene (a prefab): no messages, not found.
        public static GameObject Asset(GameObject go)
        {
            go.isAsset = true;
            foreach (Transform t in go.transform.children)
                Asset(t.gameObject);
            return go;
        }

        /// Puts a copied tree into the scene and wakes it when active.
        internal static void Place(GameObject go)
        {
            SetAsset(go, false);
            if (go.activeInHierarchy)
                Broadcast(go, true);
        }
        static void SetAsset(GameObject go, bool value)
        {
            go.isAsset = value;
            foreach (Transform t in go.transform.children)
                SetAsset(t.gameObject, value);
        }

        internal static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject root = CopyObjects(source, map);
            root.transform.localPosition = source.transform.position;
            root.transform.localRotation = source.transform.rotation;
            foreach (var pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            return root;
        }
        static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.isAsset = true;
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.activeSelf;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.Attach(copy);
                    map[c] = copy;
                }
            foreach (Transform child in source.transform.children)
                CopyObjects(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        /// As the engine's serializer does for a new component: null serialized strings, lists, arrays and
        /// serializable classes become empty ones.
        internal static void InitFields(object o, int depth = 0)
        {
            // Nested serializable classes are filled only while depth is below 7, whereas Unity's
            // serializer goes ten levels deep.
            for (Type t = o.GetType(); depth < 7 && t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (!Serialized(f) || f.GetValue(o) != null)
                        continue;
                    if (ft == typeof(string))
                        f.SetValue(o, "");
                    else if (ft.IsArray)
                        f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(o, Activator.CreateInstance(ft));
                    else if (ft.Assembly == typeof(Host).Assembly && ft.IsSerializable && ft.IsClass && !typeof(Delegate).IsAssignableFrom(ft)
                        && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object v = Activator.CreateInstance(ft);
                        InitFields(v, depth + 1);
                        f.SetValue(o, v);
                    }
                }
        }

        /// The engine serializes public and [SerializeField] fields that are not readonly or [NonSerialized].
        static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        static readonly object Skip = new object();
        /// Copies the serialized fields (public or [SerializeField]), with references into the copied tree pointing at the copies.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f))
                        continue;
                    object v = CloneValue(f.GetValue(from), map);
                    if (v != Skip)
                        f.SetValue(to, v);
                }
        }
        static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType)
                return v;
            var o = v as Object;
            if (o != null)
            {
                Object copy;
                return map.TryGetValue(o, out copy) ? copy : o;
            }
            Type t = v.GetType();
            if (v is Array)
            {
                var a = (Array)v;
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CloneValue(a.GetValue(i), map);
                    r.SetValue(e == Skip ? null : e, i);
                }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    object e = CloneValue(item, map);
                    l.Add(e == Skip ? null : e);
                }
                return l;
            }
            if (t.Assembly != typeof(Host).Assembly || !t.IsSerializable || v is Delegate)
                return Skip;
            object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, c, map);
            return c;
        }

        public static void Press(KeyCode key)
        {
            Input.held.Add(key);
            Input.downFrame[key] = Time.frameCount + 1;
        }
        public static void Release(KeyCode key) { Input.held.Remove(key); }
        public static void PressMouse(int button) { Press(KeyCode.Mouse0 + button); }

        /// The application goes to the background (true) or comes back (false).
        public static void PauseApplication(bool pause)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.gameObject.InScene)
                    b.Call("OnApplicationPause", pause);
        }

        /// Registers a scene by build index: an action that builds its objects.
        public static void AddScene(int buildIndex, Action build) { scenes[buildIndex] = build; }
        internal static int sceneCount { get { return scenes.Count == 0 ? 0 : scenes.Keys.Max() + 1; } }
        /// Destroys every root not kept by DontDestroyOnLoad, then builds the scene.
        public static void LoadScene(int buildIndex)
        {
            if (!scenes.ContainsKey(buildIndex))
                throw new ArgumentException("Scene with build index " + buildIndex + " is not registered");
            foreach (GameObject go in objects.ToArray())
                if (go.InScene && go.transform.parent == null && !go.keep)
                    DestroyNow(go);
            NavMesh.Clear();
            activeScene = buildIndex;
            scenes[buildIndex]();
            if (sceneLoaded != null)
                sceneLoaded(SceneManager.GetActiveScene(), LoadSceneMode.Single);
        }

        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.dpi = dpi;
        }
        public static string DataPath { set { Application.dataFolder = value; PlayerPrefs.values = null; } }
        public static RuntimePlatform Platform { set { Application.platform = value; } }

        /// Empties the world and every service, with a new empty data folder.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            loads.Clear();
            scenes.Clear();
            activeScene = pendingScene = -1;
            sceneLoaded = null;
            fixedAccumulator = 0;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Input.held.Clear();
            Input.downFrame.Clear();
            CrossPlatformInputManager.Reset();
            Store.Reset();
            Physics.ignored.Clear();
            Physics.contacts.Clear();
            NavMesh.Clear();
            RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f);
            AudioListener.pause = false;
            SetScreen(1920, 1080, 320);
            Application.platform = RuntimePlatform.Android;
            quitRequested = false;
            openedUrls.Clear();
            leaderboardShown = 0;
            errors.Clear();
            AndroidJavaClass.table.Clear();
            Random.InitState(0);
            DataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftShift = 304, LeftControl = 306, Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return downFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
        }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static float dpi { get; internal set; } = 320;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }

    public static class Application
    {
        internal static string dataFolder = Path.Combine(Path.GetTempPath(), "game-data");
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataFolder);
                return dataFolder;
            }
        }
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
        /// <summary>
        /// Only sets a flag: scripts keep running and Host.Run stops before its next frame, where a
        /// Unity player shuts down.
        /// </summary>
        public static void Quit() { Host.quitRequested = true; }
        /// <summary>
        /// Only recorded in Host.openedUrls; nothing is opened, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { Host.openedUrls.Add(url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        /// <summary>
        /// Both draw nothing; Unity draws these lines in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// Kept in PlayerPrefs.txt in the persistent data folder, so the values last between runs.
    public static class PlayerPrefs
    {
        /// <summary>
        /// Ints only: there is no float or string store as Unity's PlayerPrefs has.
        /// </summary>
        internal static Dictionary<string, int> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.LastIndexOf('\t');
                            values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
                        }
                }
                return values;
            }
        }
        static void Save() { File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value)); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Rewrites the whole file on each call, whereas Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            Save();
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    /// Public fields, enums as numbers; malformed text throws ArgumentException.
    public static class JsonUtility
    {
        /// <summary>
        /// With these options, public read-write properties and dictionaries are read and written
        /// too, and private [SerializeField] fields are not, unlike Unity's JsonUtility.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }
    }

    /// Sprites are the files src/Resources/NAME.png.
    public static class Resources
    {
        static string folder;
        static string Folder
        {
            get
            {
                for (var d = new DirectoryInfo(AppContext.BaseDirectory); folder == null && d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources")))
                        folder = Path.Combine(d.FullName, "src", "Resources");
                return folder;
            }
        }
        public static T Load<T>(string path) where T : Object
        {
            // Every type but Sprite gives null, where Unity loads any asset type kept under a
            // Resources folder.
            if (typeof(T) != typeof(Sprite) || Folder == null || !File.Exists(Path.Combine(Folder, path + ".png")))
                return null;
            return (T)(Object)new Sprite { name = path };
        }
    }

    /// The sign-in service is absent: asking for the board is only recorded (Host.leaderboardShown).
    public static class Social
    {
        public static void ShowLeaderboardUI() { Host.leaderboardShown++; }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    /// The device's static Java fields, in a table that stands in for the device.
    public class AndroidJavaClass : IDisposable
    {
        internal static Dictionary<string, object> table = new Dictionary<string, object>();
        string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public T GetStatic<T>(string fieldName)
        {
            object v;
            if (!table.TryGetValue(className + "." + fieldName, out v))
                throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
            return (T)v;
        }
        public void SetStatic<T>(string fieldName, T value) { table[className + "." + fieldName] = value; }
        /// <summary>
        /// Frees nothing; the real class releases its Java reference here.
        /// </summary>
        public void Dispose() { }
    }
}
