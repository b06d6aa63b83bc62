// Stand-in for the Unity engine (UnityEngine): objects, components, the frame lifecycle, time, input,
// logging, maths, JSON and the application settings that the game's scripts use. It is not Unity:
// it runs the scripts as the engine would, one frame every 0.02 s of game time, and `Engine` is the
// host's side of it (scene builders, frames, contacts).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object o) => Engine.destroys.Add(o);

        /// <summary>
        /// Copies the original's GameObject with its components: fields copied, references to the
        /// original's own parts re-pointed at the copy's.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            // This stub copies every instance field of each component, private and unserialized
            // ones too, and shallowly; Unity's Instantiate copies serialized fields and also
            // copies the child objects.
            var copy = new GameObject(source.name + "(Clone)", false) { activeSelf = source.activeSelf };
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [source] = copy };
            foreach (Component c in source.components)
            {
                var k = (Component)c.MemberwiseClone();
                k.destroyed = k.awoken = k.started = false;
                map[c] = k;
                copy.Attach(k);
            }
            foreach (Component k in copy.components)
            {
                for (Type t = k.GetType(); t != null; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(k);
                        if (v != null && !f.FieldType.IsValueType && map.TryGetValue(v, out object mine))
                        {
                            f.SetValue(k, mine);
                        }
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Join(copy);
            return original is GameObject ? (T)(object)copy : (T)map[original];
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }

        /// <summary>A new object joins the scene being built or played.</summary>
        public GameObject(string name) : this(name, true)
        {
            Engine.Join(this);
        }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            if (withTransform)
            {
                Attach(new Transform());
            }
        }

        internal void Attach(Component c)
        {
            if (c is Transform)
            {
                components.Remove(transform);
                transform = (Transform)c;
            }
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (inScene && activeSelf && !Engine.building)
            {
                Engine.Awake(c);
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// This stub sends no OnEnable or OnDisable, and SetActive(false) calls nothing; Unity
        /// sends OnDisable on deactivation and OnEnable on activation.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && inScene && !Engine.building)
            {
                components.ForEach(Engine.Awake);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual bool enabledNow => true;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal override bool enabledNow => enabled;
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.invokes.Add((Time.time + time, this, methodName));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
            return new Coroutine();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        /// <summary>No parents here, so the local position is the position.</summary>
        public Vector3 localPosition { get => position; set => position = value; }
    }

    public struct Rect
    {
        public float width, height;
        /// <summary>
        /// x and y are dropped in this stub; Unity's Rect keeps them.
        /// </summary>
        public Rect(float x, float y, float width, float height) { this.width = width; this.height = height; }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }

    /// <summary>The host's side of the engine: scene builders, frames and contacts.</summary>
    public static class Engine
    {
        internal const float FrameTime = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroys = new List<Object>();
        internal static List<(float due, MonoBehaviour owner, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static string activeScene = string.Empty, pendingScene;

        /// <summary>Registers the builder that makes a scene's objects when it is loaded.</summary>
        public static void Register(string scene, Action build) => builders[scene] = build;

        /// <summary>A prefab: a GameObject that never runs by itself, only its copies do.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, true);

        internal static void Join(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
            if (!building && go.activeSelf)
            {
                go.components.ToList().ForEach(Awake);
            }
        }

        internal static void Awake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
        }

        /// <summary>Calls a method by name, private ones too, when the component has it.</summary>
        internal static void Call(Component c, string name, object arg = null)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                m = methods[(type, name)] = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        static IEnumerable<Component> Running() =>
            objects.ToList().Where(o => o.activeSelf).SelectMany(o => o.components.ToList()).Where(c => c.enabledNow);

        static void Update(Component c, string name)
        {
            if (!c.started)
            {
                c.started = true;
                Call(c, "Start");
            }
            if (name != null && c.gameObject.activeSelf)
            {
                Call(c, name);
            }
        }

        /// <summary>Runs one frame: a pending scene load, Start, FixedUpdate and physics, Update, due
        /// invokes and coroutines, then the frame's destroys (OnDestroy for each awoken behaviour).</summary>
        public static void Frame()
        {
            List<Action> actions = nextFrame;
            nextFrame = new List<Action>();
            if (pendingScene != null)
            {
                LoadNow();
            }
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Component c in Running().Where(c => !c.started))
            {
                Update(c, null);
            }
            // FixedUpdate runs exactly once per frame here, or not at all while timeScale is 0;
            // Unity runs it on its own fixed clock, zero or more times per frame.
            if (Time.timeScale != 0)
            {
                foreach (Component c in Running())
                {
                    Update(c, "FixedUpdate");
                }
                foreach (Rigidbody2D body in Running().OfType<Rigidbody2D>())
                {
                    body.Step(Time.fixedDeltaTime * Time.timeScale);
                }
            }
            foreach (Component c in Running())
            {
                Update(c, "Update");
            }
            foreach (var due in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(due);
                if (due.owner)
                {
                    Call(due.owner, due.method);
                }
            }
            foreach (var (owner, routine) in coroutines.ToList())
            {
                coroutines.Remove((owner, routine));
                if (owner)
                {
                    Resume(owner, routine);
                }
            }
            actions.ForEach(a => a());
            foreach (Object o in destroys.ToList())
            {
                Remove(o);
            }
            destroys.Clear();
        }

        /// <summary>Runs frames until that much game time has gone by.</summary>
        public static void Wait(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--)
            {
                Frame();
            }
        }

        internal static void Later(Action action) => nextFrame.Add(action);

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            object wait = routine.Current;
            if (wait is WaitForSeconds w && Time.time < w.due || wait is AsyncOperation op && !op.isDone)
            {
                coroutines.Add((owner, routine));
                return;
            }
            try
            {
                if (!routine.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return;
            }
            if (routine.Current is WaitForSeconds next)
            {
                next.due = Time.time + next.seconds;
            }
            coroutines.Add((owner, routine));
        }

        static void Remove(Object o)
        {
            GameObject go = o as GameObject;
            if (go != null)
            {
                objects.Remove(go);
                go.components.Where(c => c.awoken).ToList().ForEach(c => Call(c, "OnDestroy"));
                go.components.ForEach(c => c.destroyed = true);
            }
            o.destroyed = true;
        }

        static void LoadNow()
        {
            objects.ToList().ForEach(Remove);
            invokes.Clear();
            coroutines.Clear();
            activeScene = pendingScene;
            pendingScene = null;
            building = true;
            builders[activeScene]();
            building = false;
            foreach (GameObject go in objects.ToList().Where(o => o.activeSelf))
            {
                go.components.ForEach(Awake);
            }
        }

        /// <summary>Two bodies meet: trigger messages when either collider is a trigger, else
        /// collision messages with the given (or the bodies') relative speed.</summary>
        public static bool Touch(GameObject a, GameObject b, float? speed = null)
        {
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            if (!a.activeSelf || !b.activeSelf || !ca || !cb)
            {
                return false;
            }
            if (ca.isTrigger || cb.isTrigger)
            {
                Send(a, "OnTriggerEnter2D", cb);
                Send(b, "OnTriggerEnter2D", ca);
                return true;
            }
            Vector2 va = a.GetComponent<Rigidbody2D>()?.velocity ?? default, vb = b.GetComponent<Rigidbody2D>()?.velocity ?? default;
            Vector2 v = speed.HasValue ? new Vector2(0, speed.Value) : va - vb;
            Send(a, "OnCollisionEnter2D", new Collision2D { relativeVelocity = v });
            Send(b, "OnCollisionEnter2D", new Collision2D { relativeVelocity = v * -1 });
            return true;
        }

        /// <summary>A contact comes after the Start of what it touches, as in a physics step.</summary>
        static void Send(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToList())
            {
                Update(c, null);
                Call(c, message, arg);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds, due;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float fixedDeltaTime = Engine.FrameTime;
        public static float timeScale = 1;
    }

    public static class Input
    {
        /// <summary>The phone's tilt; the host sets it.</summary>
        public static Vector3 acceleration;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");

        /// <summary>
        /// Unity's persistentDataPath is read-only and gives a per-application folder; this stub
        /// lets the host set it and creates the folder on each read.
        /// </summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(dataPath).FullName;
            set => dataPath = value;
        }
    }

    /// <summary>Public fields to and from JSON; malformed JSON throws ArgumentException.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException(e.Message, e);
            }
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180;
        public static float Abs(float f) => Math.Abs(f);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
        /// <summary>Rounds half to even.</summary>
        public static int RoundToInt(float f) => (int)Math.Round(f);
        /// <summary>Goes from 0 up to length and back down, over and over.</summary>
        public static float PingPong(float t, float length) => length - Math.Abs(t - (float)Math.Floor(t / (2 * length)) * 2 * length - length);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>From min up to, not including, max.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    /// <summary>A turn about z only, which is all a 2D game needs.</summary>
    public struct Quaternion
    {
        float z;
        public static Quaternion identity => default;
        /// <summary>
        /// This stub drops x and y; Unity's Quaternion.Euler turns about all three axes.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { z = z };
        public Vector3 eulerAngles => new Vector3(0, 0, (z % 360 + 360) % 360);
    }

    /// <summary>100 pixels a unit from the camera, the screen's centre at 960,540.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// This stub takes the first enabled camera on an active object; Unity's Camera.main takes
        /// the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        public Vector3 WorldToScreenPoint(Vector3 p) =>
            new Vector3(960 + (p.x - transform.position.x) * 100, 540 + (p.y - transform.position.y) * 100, p.z - transform.position.z);
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1, volume = 1;
        /// <summary>Loops such as the engine and sirens start with their object, silently.</summary>
        public bool playOnAwake;
        public bool isPlaying { get; private set; }
        bool paused;

        void Awake() => isPlaying = playOnAwake;

        public void Play()
        {
            isPlaying = true;
            // This stub plays nothing and prints the object's name, which tests read; Unity plays
            // the clip and prints nothing.
            Debug.Log("sound: " + gameObject.name);
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= paused;
            paused = false;
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        float startTime;

        void Awake() => startTime = Time.time;

        /// <summary>
        /// This stub only times duration from Awake; Unity's IsAlive reports whether the system is
        /// still emitting or has live particles.
        /// </summary>
        public bool IsAlive() => Time.time - startTime < duration;
    }
}
