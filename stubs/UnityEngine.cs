// Stand-in for the Unity engine, which can't be had here: the members that the game's scripts call,
// and in Engine the host's side, a build list of scenes and a frame with its touch, key and click.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3 { x = v.x, y = v.y };
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        /// <summary>
        /// Here Destroy removes the component at once and accepts only components. Unity waits
        /// until the end of the current frame before destroying.
        /// </summary>
        public static void Destroy(Object obj) => ((Component)obj).gameObject.components.Remove((Component)obj);
    }

    public class GameObject : Object
    {
        public string name;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        // Runs Awake at once, as the engine does.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Collider2D : Component
    {
    }

    public static class Physics2D
    {
        /// <summary>
        /// A point hits any active object within half a unit of its position on each axis, whatever
        /// the collider's shape. Unity tests the collider's own geometry.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point) => Engine.objects
            .Where(o => o.activeSelf && Math.Abs(point.x - o.transform.position.x) <= 0.5f && Math.Abs(point.y - o.transform.position.y) <= 0.5f)
            .Select(o => o.GetComponent<Collider2D>()).FirstOrDefault(c => c != null);
    }

    public class Camera
    {
        public static Camera main = new Camera();
        /// <summary>
        /// This camera returns the point unchanged, where Unity maps screen coordinates into world
        /// space.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        internal static KeyCode? keyDown;

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keyDown == key;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Application
    {
        public static bool hasQuit;

        public static void Quit()
        {
            hasQuit = true;
            Console.WriteLine("Application.Quit");
        }

        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);
    }

    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        static Action[] buildList;

        // Starts afresh; scenes[i] builds scene i.
        public static void Start(params Action[] scenes)
        {
            objects.Clear();
            PlayerPrefs.ints.Clear();
            Application.hasQuit = false;
            buildList = scenes;
        }

        // Start on each behaviour not yet started, the click, then Update (after Start, for one the
        // click brought in), on active objects only.
        public static void RunFrame(Touch? touch = null, KeyCode? key = null, Action click = null)
        {
            Input.touches = touch.HasValue ? new[] { touch.Value } : new Touch[0];
            Input.keyDown = key;
            Behaviours().ForEach(Begin);
            click?.Invoke();
            foreach (var behaviour in Behaviours())
            {
                Begin(behaviour);
                Call(behaviour, "Update");
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Begin(MonoBehaviour behaviour)
        {
            if (!behaviour.started)
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }

        internal static void Call(Component component, string message)
        {
            // Only non-public methods are found here, while Unity calls Awake, Start and Update
            // whatever their access.
            var method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void Load(int index)
        {
            if (index >= buildList.Length)
            {
                Console.WriteLine("SceneManager.LoadScene: no scene " + index + " to load");
                return;
            }
            objects.RemoveAll(o => !o.kept);
            SceneManager.activeScene.buildIndex = index;
            buildList[index]();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static Scene activeScene;

        public static Scene GetActiveScene() => activeScene;
        /// <summary>
        /// The scene is built at once here, while Unity completes LoadScene on the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
    }
}
