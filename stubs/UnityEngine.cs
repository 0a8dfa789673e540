// Stand-in for the Unity engine, which can't be had here: only what the game's scripts call, and the
// host's frame loop, EngineLoop.Tick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Takes a GameObject and its children out of the scene at once, calling their OnDestroy.</summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            // Destroying a component does nothing here, where Unity removes it, and Unity takes
            // objects out at the end of the frame rather than at once.
            if (go == null) return;
            go.transform.parent = null;
            Remove(go);
        }

        static void Remove(GameObject go)
        {
            // A destroyed object still compares unequal to null here, unlike Unity, whose ==
            // treats destroyed objects as null.
            GameObject.all.Remove(go);
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>()) EngineLoop.Call(b, "OnDestroy");
            foreach (Transform child in go.transform.children) Remove(child.gameObject);
        }

        /// <summary>
        /// Only a GameObject can be copied here, and its children are not; the components are
        /// shallow copies that get no Awake, whereas Unity copies the whole hierarchy and wakes the
        /// clones.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy as T;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get { return active; } }

        /// <summary>Turning an object off stops the coroutines of its behaviours, as in Unity.</summary>
        public void SetActive(bool value)
        {
            active = value;
            if (!value) foreach (MonoBehaviour b in components.OfType<MonoBehaviour>()) b.routines.Clear();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(need.type) == null) AddComponent(need.type);
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            // Awake runs even on an inactive object and no OnEnable follows, unlike Unity, which
            // waits for the object to be active and then calls both.
            EngineLoop.Call(c, "Awake");
            return c;
        }

        Component GetComponent(Type type)
        {
            return components.Find(c => type.IsInstanceOfType(c));
        }

        public T GetComponent<T>() where T : class
        {
            return GetComponent(typeof(T)) as T;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>Position and scale only; there is no rotation.</summary>
    public class Transform : Component
    {
        Transform mParent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get { return mParent; }
            // The local position is kept as it is, whereas Unity's parent setter keeps the world
            // position and recomputes the local one.
            set
            {
                if (mParent != null) mParent.children.Remove(this);
                mParent = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
        }

        Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = new Vector3(localPosition.x + p.x * localScale.x, localPosition.y + p.y * localScale.y, localPosition.z + p.z * localScale.z);
            return mParent == null ? local : mParent.TransformPoint(local);
        }

        /// <summary>Finds a descendant by a path of names, such as "root/Slider".</summary>
        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal List<EngineLoop.Routine> routines = new List<EngineLoop.Routine>();

        /// <summary>Runs the coroutine at once up to its first yield, as Unity does.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            EngineLoop.Routine r = new EngineLoop.Routine { body = routine };
            if (EngineLoop.Step(r)) routines.Add(r);
        }
    }

    /// <summary>
    /// The host's loop. Each Tick advances Time, then, for behaviours on active objects, calls Start
    /// once, Update, steps the coroutines that are due and calls LateUpdate.
    /// </summary>
    public static class EngineLoop
    {
        internal class Routine
        {
            public IEnumerator body;
            public int frame;
            public double until;
        }

        static int frame;

        public static void Tick(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started) continue;
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in Behaviours()) Call(b, "Update");
            foreach (MonoBehaviour b in Behaviours())
            {
                foreach (Routine r in b.routines.ToArray())
                {
                    if (b.routines.Contains(r) && r.frame < frame && Time.now >= r.until && !Step(r)) b.routines.Remove(r);
                }
            }
            foreach (MonoBehaviour b in Behaviours()) Call(b, "LateUpdate");
        }

        static MonoBehaviour[] Behaviours()
        {
            // Only each object's own flag counts, so a child of an inactive parent still updates
            // here, unlike Unity, which skips the whole inactive hierarchy.
            return GameObject.all.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
        }

        /// <summary>Runs a routine to its next yield: null or a number waits a frame, WaitForSeconds waits on Time.time.</summary>
        internal static bool Step(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            // Yielding another coroutine or IEnumerator waits just one frame here, whereas Unity
            // waits for it to finish.
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.frame = frame;
            r.until = wait == null ? 0 : Time.now + wait.seconds;
            return true;
        }

        internal static void Call(object target, string method)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) return;
            try
            {
                m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                // The exception stops the whole Tick here; Unity logs it and goes on with the
                // other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        internal static double now;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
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

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public static bool operator ==(Rect a, Rect b)
        {
            return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
        }

        public static bool operator !=(Rect a, Rect b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Rect && this == (Rect)other;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, width, height);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
        }
    }

    public static class Mathf
    {
        static float Clamp01(float t)
        {
            return t < 0f ? 0f : t > 1f ? 1f : t;
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        public static float InverseLerp(float a, float b, float value)
        {
            return a == b ? 0f : Clamp01((value - a) / (b - a));
        }

        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The size changes at once here; Unity applies a resolution switch only when the
            // current frame ends.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, Android, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// A fixed value here, whatever machine runs it.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// The folder itself, without the company and product subfolders that Unity adds.
        /// </summary>
        public static string persistentDataPath { get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData); } }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        public static int Range(int min, int max)
        {
            return rng.Next(min, max);
        }
    }

    public class Texture : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Assets are the files under the Resources folder beside the program, named by their path
    /// without the file's extension, as in Unity.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(file);
            file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(file) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            if (typeof(T) == typeof(TextAsset))
            {
                asset = new TextAsset { text = File.ReadAllText(file) };
            }
            else if (typeof(T) == typeof(GameObject))
            {
                // A prefab loads as an empty object with no components or children, unlike Unity,
                // which loads its saved hierarchy.
                asset = new GameObject(name);
                GameObject.all.Remove((GameObject)asset);
            }
            else
            {
                asset = (Object)Activator.CreateInstance(typeof(T));
            }
            asset.name = name;
            return asset as T;
        }
    }

    public class ParticleSystem : Component { }

    /// <summary>An orthographic camera looking along z.</summary>
    public class Camera : Component
    {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float orthographicSize = 5f;

        /// <summary>The first camera in the scene.</summary>
        public static Camera main
        {
            // Any camera counts here; Unity returns the first enabled camera tagged MainCamera.
            get { return GameObject.all.Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float w = Screen.width * rect.width, h = Screen.height * rect.height;
            float pixelsPerUnit = h / (2f * orthographicSize);
            Vector3 c = transform.position;
            return new Vector3(Screen.width * rect.x + w / 2f + (p.x - c.x) * pixelsPerUnit, Screen.height * rect.y + h / 2f + (p.y - c.y) * pixelsPerUnit, p.z - c.z);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public class ExecuteInEditMode : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    /// <summary>A real HTTP request: a POST of the form's fields, or a GET without a form.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task request;
        string body, failure;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            request = Fetch(url, form);
        }

        async Task Fetch(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage reply = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                body = await reply.Content.ReadAsStringAsync();
                if (!reply.IsSuccessStatusCode) failure = (int)reply.StatusCode + " " + reply.ReasonPhrase;
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        public bool isDone { get { return request.IsCompleted; } }
        public string error { get { return isDone ? failure : null; } }
        public string text { get { return isDone ? body ?? string.Empty : string.Empty; } }
    }

    /// <summary>Calls the static method of the C# class whose full name is the Java class's name.</summary>
    public class AndroidJavaClass
    {
        readonly Type type;

        public AndroidJavaClass(string className)
        {
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)type.GetMethod(methodName).Invoke(null, args);
        }
    }
}
