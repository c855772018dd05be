// Plain stand-in of the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), written
// from this project's callers: only the members that the game's scripts use. Nothing is drawn or played;
// Engine is the host's part: it runs frames over simulated game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The members that the host needs beyond Unity's own: run frames, find a component, start afresh.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static float time;
        public static string activeScene;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        internal static readonly List<(float at, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        class Routine
        {
            public IEnumerator body;
            public float until;
        }

        public static void Reset()
        {
            objects.Clear();
            prefs.Clear();
            invokes.Clear();
            loads.Clear();
            routines.Clear();
            started.Clear();
            time = 0;
            Screen.sleepTimeout = 0;
        }

        public static Component Find(Type type) => objects.Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);

        public static T Find<T>() where T : Component => (T)Find(typeof(T));

        public static void Run(float seconds)
        {
            float end = time + seconds;
            while (time < end - FrameTime / 2)
            {
                Frame();
            }
        }

        /// <summary>
        /// One frame: Start once for each new active behaviour, due Invokes, Update, coroutines, scene
        /// loads, then OnGUI.
        /// </summary>
        public static void Frame()
        {
            time += FrameTime;
            foreach (MonoBehaviour behaviour in Behaviours().Where(started.Add))
            {
                if (Send(behaviour, "Start") is IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            foreach (var invoke in invokes.Where(i => i.at <= time).ToList())
            {
                invokes.Remove(invoke);
                Send(invoke.target, invoke.method);
            }
            Behaviours().ForEach(b => Send(b, "Update"));
            foreach (Routine routine in routines.Where(r => r.until <= time).ToList())
            {
                Step(routine);
            }
            foreach (AsyncOperation load in loads.ToList())
            {
                load.progress = Mathf.Min(load.progress + 0.25f, 1);
                if (load.isDone)
                {
                    loads.Remove(load);
                    Load(load.scene);
                }
            }
            Behaviours().ForEach(b => Send(b, "OnGUI"));
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        static object Send(MonoBehaviour target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);

        internal static void Load(string scene)
        {
            activeScene = scene;
            Console.WriteLine("Scene loaded: " + scene);
        }

        internal static void StartRoutine(IEnumerator body)
        {
            Routine routine = new Routine { body = body };
            routines.Add(routine);
            Step(routine);
        }

        /// <summary>
        /// Runs a coroutine to its next yield; it waits a frame, its seconds, or until its scene load is done.
        /// </summary>
        static void Step(Routine routine)
        {
            if (routine.body.Current is AsyncOperation load && !load.isDone)
            {
                return;
            }
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.until = time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }

    public class Object
    {
        public virtual string name { get; set; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// No Awake or OnEnable runs when a component is added in this stub, whereas Unity calls
        /// Awake at once on an active GameObject; here Start, sent by Engine.Frame, is the first
        /// message.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Components on inactive GameObjects are found too in this stub, unlike Unity's
        /// GetComponentInChildren&lt;T&gt;(), which by default skips inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 angles;
        /// <summary>
        /// Here position is a plain field that parenting never changes; in Unity it is the world
        /// position, derived through the parent chain.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        public Vector3 eulerAngles
        {
            get => angles;
            set => angles = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360));
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(routine);

        public void Invoke(string methodName, float time) => Engine.invokes.Add((Engine.time + time, this, methodName));
    }

    public class Canvas : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;

        /// <summary>The stand-in has no animation clips to play.</summary>
        public void Play(string stateName)
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop in this stub because no clip is timed, while Unity turns
        /// it false when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material[] materials;
    }

    public class Collider : Component
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Shader shader;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, while Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
    }

    public static class Mathf
    {
        public static float Min(float a, float b) => Math.Min(a, b);

        public static float Repeat(float t, float length) => t - MathF.Floor(t / length) * length;

        public static float DeltaAngle(float current, float target)
        {
            float delta = Repeat(target - current, 360);
            return delta > 180 ? delta - 360 : delta;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    /// <summary>Kept in memory for the run (Engine.prefs).</summary>
    public static class PlayerPrefs
    {
        public static int GetInt(string key, int defaultValue = 0) => Engine.prefs.TryGetValue(key, out object value) ? (int)value : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) => Engine.prefs.TryGetValue(key, out object value) ? (float)value : defaultValue;

        public static void SetInt(string key, int value) => Engine.prefs[key] = value;

        public static void SetFloat(string key, float value) => Engine.prefs[key] = value;

        public static void SetString(string key, string value) => Engine.prefs[key] = value;

        public static bool HasKey(string key) => Engine.prefs.ContainsKey(key);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone => progress >= 1;
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Here deltaTime is fixed at the frame step and ignores timeScale, while in Unity it is
        /// scaled, so a timeScale of 0 makes it 0; Engine.time, and with it WaitForSeconds and
        /// Invoke, ignores timeScale too.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
    }

    public enum ScreenOrientation
    {
        Portrait
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static ScreenOrientation orientation;
        public static int sleepTimeout;
    }

    public static class Application
    {
        /// <summary>
        /// Only prints the URL here, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("URL opened: " + url);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color;
        public Sprite sprite;
        public bool preserveAspect;
        public float fillAmount = 1;

        /// <summary>Nothing is drawn, so there is no alpha to fade.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
        }
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        /// <summary>
        /// Switches activeScene at once and keeps every GameObject in Engine.objects, while Unity's
        /// single-mode LoadScene completes in the next frame and destroys the current scene's
        /// objects.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);

        /// <summary>Progress climbs over frames to 1; then the scene is the active one.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation load = new AsyncOperation { scene = sceneName };
            Engine.loads.Add(load);
            return load;
        }
    }
}
