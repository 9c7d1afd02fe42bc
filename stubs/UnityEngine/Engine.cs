// A plain stand-in of the Unity engine's runtime: loading a scene, the frame loop with its time and
// input, resources, the platform, and the few built-in components that the game drives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's own part: a scene is loaded (Awake on every behaviour, then Start) and run frame
    /// by frame (Update on each enabled behaviour of an active object). Input given before a frame is
    /// held for that frame only.
    /// </summary>
    public static class Engine
    {
        public const float frameTime = 1f / 60f;

        static readonly List<GameObject> roots = new List<GameObject>();

        public static void loadScene(params GameObject[] sceneRoots)
        {
            roots.Clear();
            Time.timeScale = 1;
            Input.clear();
            foreach (GameObject root in sceneRoots)
            {
                root.isSceneRoot = true;
                roots.Add(root);
            }
            List<MonoBehaviour> behaviours = behavioursOf(sceneObjects());
            // In this stub, Awake and Start reach every behaviour at load, including those on
            // inactive objects and disabled ones. Unity calls Awake only on active objects and
            // Start only on enabled behaviours of active objects.
            behaviours.ForEach(behaviour => call(behaviour, "Awake"));
            foreach (MonoBehaviour behaviour in behaviours)
            {
                behaviour.started = true;
                call(behaviour, "Start");
            }
        }

        public static void frame()
        {
            // deltaTime here is a fixed 1/60 s times timeScale, not the measured frame time Unity
            // gives, so every run plays out the same way.
            Time.deltaTime = frameTime * Time.timeScale;
            foreach (MonoBehaviour behaviour in behavioursOf(sceneObjects()))
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        call(behaviour, "Start");
                    }
                    call(behaviour, "Update");
                }
            }
            Input.nextFrame();
        }

        /// <summary>A touch that ends in the next frame.</summary>
        public static void tap()
        {
            Input.touchEnded = true;
        }

        /// <summary>A key pressed in the next frame and released in the one after.</summary>
        public static void pressKey(KeyCode key)
        {
            Input.keyDown = key;
        }

        /// <summary>Every object of the scene, parents before their children.</summary>
        public static List<GameObject> sceneObjects()
        {
            List<GameObject> objects = new List<GameObject>();
            roots.ForEach(root => collect(root.transform, objects));
            return objects;
        }

        internal static void awakeHierarchy(GameObject root)
        {
            List<GameObject> objects = new List<GameObject>();
            collect(root.transform, objects);
            behavioursOf(objects).ForEach(behaviour => call(behaviour, "Awake"));
        }

        static void collect(Transform transform, List<GameObject> objects)
        {
            objects.Add(transform.gameObject);
            foreach (Transform child in transform)
            {
                collect(child, objects);
            }
        }

        static List<MonoBehaviour> behavioursOf(List<GameObject> objects)
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                foreach (Component component in go.getComponents())
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        behaviours.Add(behaviour);
                    }
                }
            }
            return behaviours;
        }

        static void call(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(behaviour, null);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        None,
        Space
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static bool touchEnded;
        internal static KeyCode keyDown;
        static KeyCode keyUp;

        public static int touchCount
        {
            get { return touchEnded ? 1 : 0; }
        }

        public static Touch[] touches
        {
            // This stub only produces an Ended touch, lasting one frame per tap, and never the
            // Began or Moved touches Unity reports.
            get { return touchEnded ? new[] { new Touch { phase = TouchPhase.Ended } } : new Touch[0]; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && keyDown == key;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return key != KeyCode.None && keyUp == key;
        }

        internal static void nextFrame()
        {
            touchEnded = false;
            keyUp = keyDown;
            keyDown = KeyCode.None;
        }

        internal static void clear()
        {
            nextFrame();
            keyUp = KeyCode.None;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object
    {
    }

    /// <summary>
    /// Loads from the Resources folder beside the program: a text file gives a TextAsset, a .png a
    /// Sprite, nothing found gives null.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string fileName = Path.GetFileName(path);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder, fileName + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) != fileName)
                {
                    continue;
                }
                if (Path.GetExtension(file) == ".png")
                {
                    return new Sprite { name = fileName };
                }
                return new TextAsset { name = fileName, text = File.ReadAllText(file) };
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    public static class Application
    {
        /// <summary>The environment variable PERSISTENT_DATA_PATH overrides the user's data folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "cricket-batting");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>There is no browser: the URL is printed.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("[browser] " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size here is fixed, whereas Unity reports the real screen's size.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string parameter, int value)
        {
            integers[parameter] = value;
        }

        public int GetInteger(string parameter)
        {
            return integers.TryGetValue(parameter, out int value) ? value : 0;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;

        public void Play()
        {
            // isPlaying stays true here until Stop is called, whereas Unity's turns false when the
            // clip ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true here once set, whereas Unity's turns false when a non-looping
        /// system finishes.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
