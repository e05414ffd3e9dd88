// Stand-in for the Unity player and the Android app around the game, which these machines lack:
// the scene registry, the life cycle and frame loop, trigger contacts, the app's activity with its
// ad service, and the typed commands that take the place of taps and keys.
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace StandIn
{
    public static class Host
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        // The scenes by build index.
        public static List<(string name, Action build)> Scenes = new List<(string name, Action build)>();
        // Set when the game asks the activity to quit; what the activity answers to ShowKFButton.
        public static bool Quit;
        public static int KFButton = 1;
        internal static readonly List<GameObject> objs = new List<GameObject>();
        internal static readonly List<(float time, GameObject target)> doomed = new List<(float, GameObject)>();
        internal static int? next;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // A start of the program: scene 0 and one frame, then a command a line until quit.
        public static void Run(TextReader input)
        {
            objs.ForEach(o => o.keep = false);
            Quit = false;
            Load(0);
            Frame();
            for (string line; !Quit && (line = input.ReadLine()) != null;) Do(line);
        }

        public static void Do(string line)
        {
            string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words.FirstOrDefault())
                {
                    case "click":
                        Button button = Find(words[1])?.GetComponent<Button>();
                        if (button != null && button.gameObject.activeInHierarchy) button.onClick.Invoke();
                        else Console.WriteLine("no active button at " + words[1]);
                        break;
                    case "key": Input.pressed.Add(Enum.Parse<KeyCode>(words[1])); break;
                    case "wait":
                        for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); i > 0 && !Quit; i--) Frame();
                        break;
                    case "send": SendMessage(words[1], words[2], words.Length > 3 ? words[3] : ""); break;
                    case "show": foreach (GameObject root in Roots()) Show(root, ""); break;
                    default: throw new FormatException();
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("commands: click PATH, key NAME, wait SECONDS, send OBJECT METHOD ARG, show");
            }
            Frame();
        }

        // Update, then triggers, then a requested scene load and the destroys that are due.
        static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in StartAll())
                if (behaviour.started && behaviour.isActiveAndEnabled) Send(behaviour, "Update");
            Input.pressed.Clear();
            Touch();
            if (next is int scene)
            {
                next = null;
                Load(scene);
            }
            foreach (var due in doomed.Where(d => d.time <= Time.time).ToList())
            {
                doomed.Remove(due);
                Kill(due.target);
            }
        }

        // Start runs once, before a behaviour's first Update and before a loaded scene is shown.
        static List<MonoBehaviour> StartAll()
        {
            List<MonoBehaviour> live = Active<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in live)
                if (!behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            return live;
        }

        static List<GameObject> Roots() => objs.Where(o => o.transform.parent == null).ToList();

        // The components of type T on active objects, in creation order.
        internal static IEnumerable<T> Active<T>() => objs.Where(o => o.activeInHierarchy).SelectMany(o => o.comps).OfType<T>();

        static void Load(int index)
        {
            foreach (GameObject root in Roots().Where(o => !o.keep)) Kill(root);
            Scenes[index].build();
            foreach (GameObject root in Roots()) Wake(root);
            StartAll();
        }

        // Awake, then OnEnable, on each component of the tree that is active and has not had them.
        internal static void Wake(GameObject root)
        {
            foreach (GameObject g in root.Tree().ToList())
                foreach (Component component in g.comps.ToList())
                {
                    if (!component.awake && g.activeInHierarchy)
                    {
                        component.awake = true;
                        Send(component, "Awake");
                    }
                    if (!component.enabledSent && g.activeInHierarchy)
                    {
                        component.enabledSent = true;
                        Send(component, "OnEnable");
                    }
                }
        }

        static void Kill(GameObject target)
        {
            target.transform.Attach(null);
            foreach (GameObject g in target.Tree().ToList())
                if (objs.Remove(g))
                    foreach (Component component in g.comps.Where(c => c.awake)) Send(component, "OnDestroy");
        }

        // Sends OnTriggerEnter to both objects of each pair of colliders that began to overlap.
        static void Touch()
        {
            List<Collider> colliders = Active<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (Overlap(colliders[i].transform, colliders[j].transform)) now.Add((colliders[i], colliders[j]));
            foreach (var (a, b) in now.Except(touching).ToList())
            {
                foreach (MonoBehaviour behaviour in a.gameObject.comps.OfType<MonoBehaviour>().ToList()) Send(behaviour, "OnTriggerEnter", b);
                foreach (MonoBehaviour behaviour in b.gameObject.comps.OfType<MonoBehaviour>().ToList()) Send(behaviour, "OnTriggerEnter", a);
            }
            touching = now;
        }

        static bool Overlap(Transform a, Transform b)
        {
            Vector3 distance = a.position - b.position, size = a.localScale + b.localScale;
            return Math.Abs(distance.x) * 2 < size.x && Math.Abs(distance.y) * 2 < size.y && Math.Abs(distance.z) * 2 < size.z;
        }

        // Calls a script's message by name, private or not, if it has one.
        static void Send(Component target, string message, params object[] args)
        {
            for (Type type = target.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, Members | BindingFlags.DeclaredOnly);
                if (method != null)
                {
                    method.Invoke(target, args);
                    return;
                }
            }
        }

        // What the Android side's UnitySendMessage does.
        public static void SendMessage(string objectName, string method, string arg)
        {
            GameObject target = objs.Find(o => o.name == objectName && o.activeInHierarchy);
            if (target == null) Console.WriteLine("no active object " + objectName);
            else foreach (Component component in target.comps.ToList()) Send(component, method, arg);
        }

        // The app's activity: an ad is watched to the end, so the award comes back at once.
        internal static object Activity(string method, object[] args)
        {
            Console.WriteLine("activity: " + method + " " + string.Join(" ", args));
            if (method == "DisplayAD") SendMessage("UICommunicator", "ADAward", (string)args[0]);
            if (method == "QuitGame") Quit = true;
            return KFButton;
        }

        // A root's name, then the names that Transform.Find takes; a number picks a child by its place.
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            Transform found = objs.Find(o => o.transform.parent == null && o.name == parts[0])?.transform;
            foreach (string part in parts.Skip(1))
                found = int.TryParse(part, out int index) ? found?.children.ElementAtOrDefault(index) : found?.Find(part);
            return found?.gameObject;
        }

        static void Show(GameObject g, string indent)
        {
            if (!g.activeSelf) return;
            var text = g.GetComponent<TextMeshProUGUI>();
            var image = g.GetComponent<Image>();
            Console.WriteLine(indent + g.name + (text != null ? " \"" + text.text + "\"" : "") + (image != null ? " " + image.color : "")
                + (g.transform.localPosition.Equals(Vector3.zero) ? "" : " at " + g.transform.position));
            foreach (Transform child in g.transform) Show(child.gameObject, indent + "  ");
        }
    }
}
