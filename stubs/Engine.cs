// Stands in for Unity's engine (UnityEngine), which can't run here: objects and components, the
// player loop that runs the scripts, scene loading and PlayerPrefs. No physics, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => this == other as Object;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Engine.Destroy((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => destroyed ? throw new InvalidOperationException(name + " has been destroyed") : active;

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, order = typeof(T).GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0 };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Finds active objects only, as Unity does.
        public static GameObject Find(string name) => Engine.Active.FirstOrDefault(o => o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active.Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal bool awoken, started;
        internal int order;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = new Quaternion(0, 0, 0, 1);
    }

    public class Collider : Component
    {
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float until;
        internal bool done;

        // null waits a frame; there is no time scale, so both kinds of wait run on one clock.
        internal void Resume()
        {
            done = owner.destroyed || !routine.MoveNext();
            frame = Engine.frameCount;
            until = routine.Current is WaitForSeconds wait ? Engine.time + wait.seconds : 0;
        }
    }

    /// <summary>
    /// The player loop: the host hands in the build order and a builder that makes a scene's
    /// objects, then runs frames of a fixed step.
    /// </summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        public static int frameCount;
        public static bool quit;
        public static string scene;
        internal static string[] scenes;
        internal static string pending;
        internal static AsyncOperation loading;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static Action<string> _build;

        public static float time => frameCount * Step;
        public static IReadOnlyList<GameObject> Objects => objects;
        internal static IEnumerable<GameObject> Active => objects.Where(o => o.active);

        /// <summary>Starts the player: earlier objects go, PlayerPrefs are read, scene 0 loads.</summary>
        public static void Start(string[] buildOrder, Action<string> build)
        {
            objects.ToList().ForEach(Destroy);
            (frameCount, quit, pending, loading, scenes, _build) = (0, false, null, null, buildOrder, build);
            PlayerPrefs.Read();
            Load(scenes[0]);
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Step); n > 0 && !quit; n--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frameCount++;
            Wake();
            foreach (Component component in Components().Where(c => !c.started))
            {
                component.started = true;
                if (Call(component, "Start") is IEnumerator routine)
                    ((MonoBehaviour)component).StartCoroutine(routine);
            }
            Components().ForEach(c => Call(c, "Update"));
            coroutines.Where(c => c.frame < frameCount && time >= c.until - Step / 2).ToList().ForEach(c => c.Resume());
            coroutines.RemoveAll(c => c.done);
            if (loading != null && (loading.progress += 0.25f) >= 1f)
                pending = loading.scene;
            if (pending != null)
                Load(pending);
        }

        /// <summary>Calls a method of that name on each component of the object; false where none has it.</summary>
        public static bool Send(GameObject target, string method, params object[] args) =>
            target.components.ToList().Select(c => Call(c, method, args)).ToList().Any(result => result != null);

        internal static void Destroy(GameObject target)
        {
            objects.Remove(target);
            foreach (Component component in target.components)
            {
                if (component.awoken)
                    Call(component, "OnDestroy");
                component.destroyed = true;
            }
            target.destroyed = true;
        }

        // Awake runs once on each component of the active objects, at the load or when activated.
        private static void Wake()
        {
            foreach (Component component in Components().Where(c => !c.awoken))
            {
                component.awoken = true;
                Call(component, "Awake");
            }
        }

        // In the scene's order, except where a script's DefaultExecutionOrder sets it.
        private static List<Component> Components() => Active.SelectMany(o => o.components).OrderBy(c => c.order).ToList();

        // Returns the method's result, false where it returns nothing, null where there is no such method.
        private static object Call(Component component, string method, params object[] args)
        {
            MethodInfo info = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null || component.destroyed)
                return null;
            try
            {
                return info.Invoke(component, args) ?? false;
            }
            catch (Exception e)
            {
                Debug.LogError((e.InnerException ?? e).Message);
                return false;
            }
        }

        // A load ends every object that DontDestroyOnLoad did not keep, has the host build the
        // scene, then wakes the active objects once all are built.
        private static void Load(string name)
        {
            pending = null;
            objects.Where(o => !o.kept).ToList().ForEach(Destroy);
            scene = name;
            _build(name);
            if (loading != null)
                loading.isDone = true;
            loading = null;
            Wake();
        }
    }

    /// <summary>Kept in a file in the working folder, written at every change.</summary>
    public static class PlayerPrefs
    {
        private const string File = "PlayerPrefs.txt";
        private static Dictionary<string, string> _prefs = new Dictionary<string, string>();

        internal static void Read()
        {
            _prefs = System.IO.File.Exists(File)
                ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
        }

        public static void Save() => System.IO.File.WriteAllLines(File, _prefs.Select(p => p.Key + "\t" + p.Value));
        public static bool HasKey(string key) => _prefs.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => _prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => _prefs.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            _prefs[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            _prefs.Clear();
            Save();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = Engine.scenes[sceneBuildIndex];
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.loading = new AsyncOperation { scene = sceneName };
    }
}
