// Stand-in for the Unity engine and TextMeshPro, which no registry serves: only the members that
// the game calls, doing their work in plain .NET. What only the host does is in Host.cs.
using System.Collections;
using System.Globalization;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        // Clones the tree; every reference into the original tree, a button's listeners included,
        // points at the clone's counterpart, and other references stay shared.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<object, object>();
            // A component passed as original becomes null here, so the clone step throws. Unity
            // instead copies the component's whole object and returns the copied component.
            GameObject clone = Clone(original as GameObject, parent, map);
            // Listeners added with AddListener are copied and retargeted below. Unity's
            // Instantiate keeps only the persistent listeners set in the inspector and drops ones
            // added at runtime.
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                for (Type type = pair.Value.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(Host.Members | BindingFlags.DeclaredOnly))
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Value), map));
            Host.Wake(clone);
            return clone as T;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var clone = new GameObject(original.name) { tag = original.tag, active = original.active };
            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.transform.Attach(parent);
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localScale = original.transform.localScale;
            foreach (Component component in original.comps.Skip(1))
            {
                var copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                copy.awake = copy.enabledSent = copy.started = false;
                clone.comps.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in original.transform) Clone(child.gameObject, clone.transform, map);
            return clone;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Events.UnityEvent unityEvent)
            {
                var copy = new Events.UnityEvent();
                foreach (Events.UnityAction call in unityEvent.calls)
                    copy.AddListener(call.Target != null && map.TryGetValue(call.Target, out object target)
                        ? (Events.UnityAction)Delegate.CreateDelegate(typeof(Events.UnityAction), target, call.Method) : call);
                return copy;
            }
            return value != null && map.TryGetValue(value, out object mapped) ? mapped : value;
        }

        // A destroyed object goes at the end of the frame, or that many seconds of game time later.
        public static void Destroy(Object obj, float t = 0) => Host.doomed.Add((Time.time + t, (GameObject)obj));
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;
        public static T FindObjectOfType<T>() where T : Object => Host.Active<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal bool active = true, keep;
        internal readonly List<Component> comps = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objs.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            comps.Add(component);
            return component;
        }

        // Activating wakes what has not woken yet and sends OnEnable again.
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Host.Wake(this);
            else foreach (Component component in Tree().SelectMany(g => g.comps)) component.enabledSent = false;
        }

        internal IEnumerable<GameObject> Tree() => transform.Cast<Transform>().SelectMany(t => t.gameObject.Tree()).Prepend(this);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal bool awake, enabledSent, started;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so turning it off or on sends no OnDisable or OnEnable, unlike
        /// Unity's enabled property.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour { }
    public class ScriptableObject : Object { }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Transform parent => parentTransform;

        public Vector3 position
        {
            // Parent scale and rotation are ignored: the world position is just the local
            // positions of this transform and its parents summed, unlike Unity, where they apply
            // too.
            get => Origin + localPosition;
            set => localPosition = value - Origin;
        }
        Vector3 Origin => parent == null ? Vector3.zero : parent.position;

        // Keeps the world position.
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Attach(newParent);
            position = world;
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/')) found = found?.children.Find(c => c.gameObject.name == part);
            return found;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    // A trigger: a box the size of its object's localScale around its position.
    public class Collider : Behaviour { }

    public class Renderer : Component
    {
        internal MaterialPropertyBlock properties;
        public void SetPropertyBlock(MaterialPropertyBlock properties) => this.properties = properties;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// This only prints the object and trigger name, and no state machine runs, where Unity's
        /// Animator would set the trigger for its controller.
        /// </summary>
        public void SetTrigger(string name) => Console.WriteLine("animation: " + gameObject.name + " " + name);
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    public class AudioClip : Object { }
    public class Texture2D : Object { }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture2D mainTexture;
        public Color color = Color.white;
    }

    public class MaterialPropertyBlock
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors[name];
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class SpaceAttribute : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public override string ToString() => FormattableString.Invariant($"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})");
    }

    public enum KeyCode { Escape, LeftArrow, RightArrow }

    public static class Time
    {
        public static float timeScale = 1;
        // Frames are 1/60 s of game time.
        public static float deltaTime => timeScale / 60;
        internal static float time;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Host.next = Host.Scenes.FindIndex(s => s.name == name);
    }

    // Kept in PlayerPrefs.txt beside the program, a "key<TAB>value" a line.
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> values;
        static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Each write rewrites the whole file at once, unlike Unity, which keeps changes in
            // memory until Save or quit.
            File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
        }
        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(file);
        }
    }

    public static class Resources
    {
        // Each Resources/<path>/*.asset beside the program, named after its file, a "field: value" a
        // line; a Texture2D or Sprite field gets a blank placeholder of that name.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var assets = new List<T>();
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path), "*.asset").Order())
            {
                var asset = (T)Activator.CreateInstance(typeof(T));
                asset.name = Path.GetFileNameWithoutExtension(file);
                foreach (string[] line in File.ReadAllLines(file).Select(l => l.Split(':', 2)).Where(l => l.Length == 2))
                {
                    FieldInfo field = typeof(T).GetField(line[0].Trim(), Host.Members);
                    string value = line[1].Trim();
                    Type type = field.FieldType;
                    field.SetValue(asset, type == typeof(bool) ? value == "1"
                        : typeof(Object).IsAssignableFrom(type) ? Placeholder(type, value)
                        : Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
                }
                assets.Add(asset);
            }
            return assets.ToArray();
        }

        static Object Placeholder(Type type, string name)
        {
            var placeholder = (Object)Activator.CreateInstance(type);
            placeholder.name = name;
            return placeholder;
        }
    }

    // The app's activity, reached through the Android bridge: see Host.Activity.
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) => Host.Activity(methodName, args);
        public T Call<T>(string methodName, params object[] args) => (T)Host.Activity(methodName, args);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The class name is ignored, and GetStatic gives a fresh object for any field name, whose
        /// calls all go to Host.Activity. Unity looks up the Java class and the field.
        /// </summary>
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction call in calls.ToList()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour { public Events.UnityEvent onClick = new Events.UnityEvent(); }
    public class Image : Behaviour { public Sprite sprite; public Color color = Color.white; }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public bool SetFloat(string name, float value)
        {
            // This only prints and always reports success, unlike Unity, which returns false when
            // no exposed parameter has that name.
            Console.WriteLine("mixer: " + name + " = " + value + " dB");
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.next = sceneBuildIndex;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour { public string text; }
}
