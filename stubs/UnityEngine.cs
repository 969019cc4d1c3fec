// Stand-in for the Unity 4 engine (namespace UnityEngine), which does not run here. It holds only
// what the game's scripts call, plus Player, the host's part: it builds scene objects, runs frames
// and sends clicks and presses. There is no renderer, no device and no phone behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static Object Instantiate(Object original)
        {
            // The cast means only GameObjects can be cloned here, while Unity's Instantiate also
            // takes a component or asset.
            GameObject copy = ((GameObject)original).Copy(null);
            copy.name = original.name + "(Clone)";
            copy.Wake();
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Removal happens at once here; Unity defers it to the end of the frame, after which
            // the destroyed object compares equal to null, which nothing here does.
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.parent = null;
                Player.roots.Remove(go);
            }
            Component component = obj as Component;
            if (component != null)
                component.gameObject.components.Remove(component);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Player.roots.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get { return active; } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        internal bool activeInHierarchy
        {
            get { return active && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : Player.roots.Contains(this)); }
        }

        public static GameObject Find(string name)
        {
            return Player.Objects().FirstOrDefault(go => go.name == name);
        }

        public void SetActive(bool state)
        {
            // Deactivating sends no OnDisable and reactivating no OnEnable, unlike Unity.
            active = state;
            if (state)
                Wake();
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Add(typeof(T));
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A method no component has is silently skipped; Unity's SendMessage logs an error by
            // default when nothing receives it.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Call(methodName, value);
        }

        internal Component Add(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            Wake();
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal void Wake()
        {
            foreach (GameObject go in Player.Objects(this).ToList())
                foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
                    if (!behaviour.awoken && go.activeInHierarchy)
                    {
                        behaviour.awoken = true;
                        behaviour.Call("Awake");
                    }
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.active = active;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.parent = parent;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                // A shallow copy: fields still point at the original's objects, whereas Unity
                // points references within the cloned hierarchy at the clones.
                Component clone = component.Clone();
                MonoBehaviour behaviour = clone as MonoBehaviour;
                if (behaviour != null)
                    behaviour.awoken = behaviour.started = false;
                copy.Attach(clone);
            }
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal bool live { get { return enabled && gameObject.activeInHierarchy && gameObject.components.Contains(this); } }

        public void StartCoroutine(IEnumerator routine)
        {
            // Unity's StartCoroutine returns a Coroutine that StopCoroutine can end; this returns
            // nothing, so a routine ends only by finishing, by its object going inactive, or by
            // Player.Reset.
            Player.StartRoutine(this, routine);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            StartCoroutine(Repeat(methodName, time, repeatRate));
        }

        private IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Call(methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }

        internal void Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform mParent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// World position is just the local one here; Unity's position adds every parent's
        /// transform.
        /// </summary>
        public Vector3 position { get { return localPosition; } set { localPosition = value; } }
        public int childCount { get { return children.Count; } }

        public Transform parent
        {
            get { return mParent; }
            set
            {
                if (mParent != null)
                    mParent.children.Remove(this);
                else
                    Player.roots.Remove(gameObject);
                mParent = value;
                if (value != null)
                    value.children.Add(this);
                else
                    Player.roots.Add(gameObject);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform FindChild(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.FirstOrDefault(c => c.gameObject.name == part);
                if (found == null)
                    return null;
            }
            return found;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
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

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public struct Rect
    {
        /// <summary>
        /// Arguments are dropped; Unity's Rect keeps position and size.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size; Unity reports the real screen.
        /// </summary>
        public static int width = 960;
        public static int height = 640;
    }

    public enum TextureFormat { RGB24 }

    /// <summary>The renderer is not rebuilt: a texture keeps no pixels.</summary>
    public class Texture2D : Object
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public static class Time
    {
        public static float deltaTime, time;
        public static float timeScale = 1f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process; Unity's PlayerPrefs persist on the device.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static string GetString(string key) { return HasKey(key) ? (string)values[key] : ""; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? (int)values[key] : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
    }

    public enum RuntimePlatform { Android, WindowsEditor }

    public static class Application
    {
        /// <summary>
        /// Settable and fixed at Android; Unity's platform reports where the game actually runs.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game");
        public static string loadedLevelName;

        /// <summary>
        /// Only records the name; Unity loads the scene and replaces the current one.
        /// </summary>
        public static void LoadLevelAsync(string levelName) { loadedLevelName = levelName; }
        /// <summary>
        /// Writes no file; Unity saves a PNG screenshot.
        /// </summary>
        public static void CaptureScreenshot(string fileName) { }
    }

    public static class Input
    {
        internal static bool pressed;
        public static Vector3 mousePosition;

        /// <summary>
        /// Only the left button can read as down, and only during the frame after Player.Press;
        /// Unity reports any button in the frame it goes down.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && pressed; }
    }

    /// <summary>
    /// The phone's Java side: the game's class net.sourceforge.simcpux.GameSdk, the Unity activity and
    /// the SDKs behind them. Each call is recorded as text; nothing ever answers.
    /// </summary>
    public class AndroidJavaObject
    {
        public static readonly List<string> calls = new List<string>();
        private readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add(className + "." + methodName + "(" + string.Join(",", args) + ")");
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            // Unity reads the Java static field; this returns a new recorder named after the class
            // and field.
            return (T)new AndroidJavaObject(className + "." + fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public void CallStatic(string methodName, params object[] args)
        {
            Call(methodName, args);
        }
    }

    /// <summary>The stand-in's own host, not Unity API: scenes, frames and input.</summary>
    public static class Player
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float time;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static int frame;
        private static Vector3? press;

        /// <summary>
        /// Builds an inactive scene object with T, giving each null public GameObject or Component
        /// field (or array of them, 4 long) a new object of its own under a holder of its own.
        /// </summary>
        public static T Load<T>(string name) where T : MonoBehaviour
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            T behaviour = go.AddComponent<T>();
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
                if (field.GetValue(behaviour) != null || (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)))
                    continue;
                if (!field.FieldType.IsArray)
                {
                    field.SetValue(behaviour, Make(go, type, field.Name));
                    continue;
                }
                Array array = Array.CreateInstance(type, 4);
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(Make(go, type, field.Name + i), i);
                field.SetValue(behaviour, array);
            }
            return behaviour;
        }

        private static object Make(GameObject owner, Type type, string name)
        {
            GameObject holder = new GameObject(name + "Holder");
            holder.transform.parent = owner.transform;
            GameObject go = new GameObject(name);
            go.transform.parent = holder.transform;
            if (type == typeof(GameObject))
                return go;
            return type == typeof(Transform) ? go.transform : go.Add(type);
        }

        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.pressed = press.HasValue;
            Input.mousePosition = press ?? Input.mousePosition;
            press = null;
            List<MonoBehaviour> behaviours = Objects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && b.live))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && b.live))
                behaviour.Call("Update");
            routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
            foreach (Routine routine in routines.ToList())
                if (routine.frame <= frame && Time.time >= routine.time)
                    Step(routine);
            Input.pressed = false;
        }

        public static void Run(float seconds, float step)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--)
                Frame(step);
        }

        public static void Click(GameObject go)
        {
            go.SendMessage("OnClick");
        }

        public static void Press(Vector3 screenPosition)
        {
            press = screenPosition;
        }

        public static void Reset()
        {
            roots.Clear();
            routines.Clear();
            PlayerPrefs.values.Clear();
            AndroidJavaObject.calls.Clear();
            Time.time = Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Application.platform = RuntimePlatform.Android;
            Application.loadedLevelName = null;
            press = null;
        }

        internal static IEnumerable<GameObject> Objects()
        {
            return roots.ToList().SelectMany(Objects);
        }

        internal static IEnumerable<GameObject> Objects(GameObject go)
        {
            if (!go.activeSelf)
                return Enumerable.Empty<GameObject>();
            return new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Objects(c.gameObject)));
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        private static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.frame = frame + 1;
            routine.time = Time.time + (wait != null ? wait.seconds : 0f);
        }
    }
}
