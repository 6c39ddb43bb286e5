// Stand-in for the Unity engine's core types (UnityEngine), with only what the game's code calls.
// No engine runs here: a view is read from a plain text file, PlayerPrefs are kept in a text file in
// the working folder, art is a blank placeholder, and EngineLoop plays the engine's frame loop and
// the touches a host feeds it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>Builds the prefab's view anew under parent.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = GameObject.FromView(original.name + "(Clone)", original.view);
            copy.transform.SetParent(parent, false);
            return copy;
        }

        public static void Destroy(Object obj) => obj.destroyed = true;

        // As in the engine, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string[] view;
        private bool active = true;

        public GameObject(string name) : this(name, new Transform())
        {
        }

        /// <summary>A prefab asset holds its view and is not in the scene.</summary>
        internal GameObject(string name, string[] view) : this(name, new Transform(), false)
        {
            this.view = view;
        }

        private GameObject(string name, Transform transform, bool inScene = true)
        {
            this.name = name;
            Attach(transform);
            if (inScene)
            {
                EngineLoop.objects.Add(this);
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;

        public bool activeInHierarchy =>
            active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Like the engine, calls the new behaviour's Awake at once.</summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            Attach(component);
            if (component is MonoBehaviour behaviour)
            {
                EngineLoop.behaviours.Add(behaviour);
                behaviour.Call("Awake");
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        /// <summary>
        /// A view is one line per node: its path under the root, then its components' type names.
        /// Every node is made first, then the components are added, so an Awake finds its children.
        /// </summary>
        internal static GameObject FromView(string name, string[] view)
        {
            var root = new GameObject(name, new RectTransform());
            var nodes = view.Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                .Where(words => words.Length > 0).Select(words => (node: root.Node(words[0]), words)).ToList();
            foreach (var (node, words) in nodes)
            {
                foreach (var type in words.Skip(1).Select(EngineLoop.FindType))
                {
                    if (node.GetComponent(type) == null)
                    {
                        node.AddComponent(type);
                    }
                }
            }
            return root;
        }

        private GameObject Node(string path)
        {
            var node = this;
            foreach (var part in path.Split('/'))
            {
                var child = node.transform.Find(part)?.gameObject;
                if (child is null)
                {
                    child = new GameObject(part, new RectTransform());
                    child.transform.SetParent(node.transform, false);
                }
                node = child;
            }
            return node;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Calls a message method by name, private or not, as the engine does.</summary>
        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, null);
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        private Vector3 position => parent is null ? localPosition : parent.position + localPosition;

        public Transform GetChild(int index) => children[index];

        /// <summary>Finds a descendant by an "a/b/c" path; null when a part is missing.</summary>
        public Transform Find(string path)
        {
            var node = this;
            foreach (var part in path.Split('/'))
            {
                node = node.children.FirstOrDefault(child => child.name == part);
                if (node is null)
                {
                    return null;
                }
            }
            return node;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                localPosition = newParent is null ? world : world - newParent.position;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    public class Camera : Behaviour
    {
        /// <summary>The stand-in has no renderer: nothing is drawn, so a picture stays blank.</summary>
        public void Render()
        {
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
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
        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Abs(float f) => Math.Abs(f);
        public static int FloorToInt(float f) => (int)MathF.Floor(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>With int bounds the upper one is excluded.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public class Texture2D : Object
    {
        public readonly int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        /// <summary>Stand-in only: the state last played.</summary>
        public string playedState;

        public void Play(string stateName) => playedState = stateName;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// A GameObject is the plain view at Resources/path.txt beside the program, and a TextAsset
        /// that file's text; null when the file is missing. Any other asset is art, which the
        /// stand-in has none of: a blank placeholder.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            Object asset;
            if (typeof(T) == typeof(GameObject))
            {
                asset = File.Exists(file) ? new GameObject(Path.GetFileName(path), File.ReadAllLines(file)) : null;
            }
            else if (typeof(T) == typeof(TextAsset))
            {
                asset = File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
            }
            else
            {
                asset = (Object)Activator.CreateInstance(typeof(T));
                asset.name = Path.GetFileName(path);
            }
            return (T)asset;
        }
    }

    /// <summary>Kept as key=value lines in PlayerPrefs.txt in the working folder; Save writes it.</summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, string> data;

        private static Dictionary<string, string> Data => data ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) =>
            Data.TryGetValue(key, out var value) && int.TryParse(value, out var number) ? number : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Data.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => Data[key] = value.ToString();
        public static void SetString(string key, string value) => Data[key] = value;
        public static void Save() => File.WriteAllLines(FileName, Data.Select(pair => pair.Key + "=" + pair.Value));

        public static void DeleteAll()
        {
            Data.Clear();
            Save();
        }
    }

    /// <summary>
    /// Stand-in only: the engine's frame loop and the touches a host feeds it. RunFrame sets
    /// Time.deltaTime, calls Start once and then Update on each active behaviour, and steps the
    /// tweens. Tap and Drag touch the active node whose path ends with a name, and say whether one
    /// matched.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds;
            foreach (var behaviour in behaviours.ToArray())
            {
                if (!behaviour.enabled || !behaviour.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
                behaviour.Call("Update");
            }
            DG.Tweening.Tweener.StepAll(seconds);
        }

        /// <summary>The last made active object that has a component of that type and whose path ends with name.</summary>
        public static GameObject Find(string name, Type component) =>
            objects.LastOrDefault(go => go.activeInHierarchy && go.GetComponent(component) != null &&
                                        ("/" + PathOf(go.transform)).EndsWith("/" + name));

        /// <summary>A tap reaches onClick only when the button is enabled.</summary>
        public static bool Tap(string name)
        {
            var button = Find(name, typeof(Button))?.GetComponent<Button>();
            if (button is null)
            {
                return false;
            }
            if (button.enabled)
            {
                button.onClick.Invoke();
            }
            return true;
        }

        /// <summary>A drag of (dx, dy) from the middle of the screen, then its end.</summary>
        public static bool Drag(string name, float dx, float dy)
        {
            var node = Find(name, typeof(Transform));
            if (node is null)
            {
                return false;
            }
            var press = new Vector2(Screen.width / 2f, Screen.height / 2f);
            var eventData = new PointerEventData { pressPosition = press, position = press + new Vector2(dx, dy) };
            foreach (var handler in node.components.OfType<IDragHandler>().ToList())
            {
                handler.OnDrag(eventData);
            }
            foreach (var handler in node.components.OfType<IEndDragHandler>().ToList())
            {
                handler.OnEndDrag(eventData);
            }
            return true;
        }

        private static string PathOf(Transform node) => node.parent is null ? node.name : PathOf(node.parent) + "/" + node.name;

        /// <summary>A component type named in a view: the stand-in's or the game's own.</summary>
        internal static Type FindType(string name) =>
            (from assembly in AssemblyLoadContext.GetLoadContext(typeof(EngineLoop).Assembly).Assemblies
             from space in new[] { "", "UnityEngine.", "UnityEngine.UI." }
             select assembly.GetType(space + name)).First(type => type != null);
    }
}
