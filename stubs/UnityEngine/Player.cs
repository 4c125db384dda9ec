// Stand-in for the Unity player (UnityEngine): the scene, the frame loop with its messages,
// coroutines, Instantiate and Destroy, scene loading. Player is what a host needs beyond Unity's own
// API: it names the build's scenes and settings, steps frames and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        // Settings of the host.
        public static string DataPath = "Assets";
        public static string PrefsFile = "PlayerPrefs.txt";
        public static string PackageName = "com.example.game";
        public static readonly string[] Layers = new string[32];
        public static TextWriter Out = Console.Out;

        /// <summary>Every line the game printed, for a host or a test to read.</summary>
        public static readonly List<string> Lines = new List<string>();
        /// <summary>Set once the game called Application.Quit.</summary>
        public static bool Quitted;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static int level = -1;
        internal static string levelName;
        internal static float levelTime;
        internal static string typed;
        internal static readonly List<string> guiClicks = new List<string>();

        static (string name, Action setup)[] scenes = new (string, Action)[0];
        static int pendingLevel = -1;
        static float fixedTime;
        static bool loading;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        static readonly List<Action> later = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
        }

        /// <summary>
        /// Starts the program anew with these scenes, the first one as level 0: the old scene goes,
        /// the SDK stand-ins' static state is back to its defaults, PlayerPrefs are read again.
        /// </summary>
        public static void Start(params (string name, Action setup)[] build)
        {
            foreach (GameObject g in objects.ToArray())
                DestroyNow(g);
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            later.Clear();
            guiClicks.Clear();
            typed = null;
            Quitted = false;
            Time.time = fixedTime = 0;
            Time.timeScale = 1;
            Input.Reset();
            PlayerPrefs.values = null;
            Social.Active = null;
            foreach (Type t in typeof(Player).Assembly.GetTypes().Where(t => !(t.Namespace ?? "").StartsWith("UnityEngine") && !t.ContainsGenericParameters))
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsInitOnly && !f.IsLiteral))
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            scenes = build;
            Load(0);
        }

        /// <summary>Registers an asset: the object leaves the scene and Resources.Load finds it under path.</summary>
        public static GameObject Prefab(GameObject go, string path = null)
        {
            foreach (Transform t in Tree(go.transform))
            {
                t.gameObject.prefab = true;
                objects.Remove(t.gameObject);
            }
            if (path != null)
                resources[path] = go;
            return go;
        }

        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += 0.02f)
                Step();
        }

        /// <summary>One frame, of 0.02 s unless told; as in Unity, fixed steps of 0.02 s run as game time allows, none or several a frame.</summary>
        public static void Step(float seconds = 0.02f)
        {
            float dt = seconds * Time.timeScale;
            Time.time += dt;
            foreach (Action a in later.ToArray())
            {
                later.Remove(a);
                a();
            }
            StartAll();
            Time.deltaTime = Time.fixedDeltaTime;
            // There is no maximumDeltaTime cap, so a long Step runs every fixed step it covers;
            // Step(1) runs 50, where Unity would stop at about a third of a second's worth.
            for (; Time.timeScale > 0 && fixedTime + Time.fixedDeltaTime <= Time.time + 1e-4f; fixedTime += Time.fixedDeltaTime)
            {
                Send("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt;
            Send("Update");
            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if ((r.wait -= dt) <= 0)
                    Advance(r);
            }
            Send("LateUpdate");
            Send("OnGUI");
            Input.EndFrame();
            foreach (var d in doomed.Where(d => d.time <= Time.time).ToArray())
            {
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingLevel >= 0)
                Load(pendingLevel);
        }

        public static void Press(float x, float y, int button = 0) => Input.Press(new Vector3(x, y, 0), button);
        public static void Move(float x, float y) => Input.Move(new Vector3(x, y, 0));
        public static void Release(int button = 0) => Input.Release(button);
        public static void KeyUp(KeyCode key) => Input.keyUp = key;
        public static void Type(string text) => typed = text;
        public static void GuiClick(string label) => guiClicks.Add(label);

        /// <summary>A click on the active Button or Toggle of that name; false when there is none to take it.</summary>
        public static bool Click(string name)
        {
            GameObject go = GameObject.Find(name);
            UnityEngine.UI.Toggle toggle = go ? go.GetComponent<UnityEngine.UI.Toggle>() : null;
            UnityEngine.UI.Button button = go ? go.GetComponent<UnityEngine.UI.Button>() : null;
            if (toggle && toggle.enabled)
            {
                toggle.isOn = !toggle.isOn;
                toggle.onValueChanged.Invoke(toggle.isOn);
                return true;
            }
            if (!button || !button.enabled)
                return false;
            UnityEngine.EventSystems.EventTrigger trigger = go.GetComponent<UnityEngine.EventSystems.EventTrigger>();
            if (trigger)
                foreach (var entry in trigger.triggers.Where(e => e.eventID == UnityEngine.EventSystems.EventTriggerType.PointerDown))
                    entry.callback.Invoke(new UnityEngine.EventSystems.BaseEventData());
            button.onClick.Invoke();
            return true;
        }

        /// <summary>Active objects of the scene with those kept across loads, prefabs left out.</summary>
        public static IEnumerable<GameObject> Scene() => objects.ToArray().Where(g => !g.destroyed);

        internal static void Print(string line)
        {
            Lines.Add(line);
            Out.WriteLine(line);
        }

        internal static void Later(Action action) => later.Add(action);

        internal static void LoadLevel(int index)
        {
            if (index < 0 || index >= scenes.Length)
                Debug.LogError("Level " + index + " is not in the build");
            else
                pendingLevel = index;
        }

        internal static void LoadLevel(string name) => LoadLevel(Array.FindIndex(scenes, s => s.name == name));

        static void Load(int index)
        {
            pendingLevel = -1;
            foreach (GameObject g in objects.ToArray().Where(g => g.transform.parent == null && !g.kept))
                DestroyNow(g);
            level = index;
            levelName = scenes[index].name;
            levelTime = Time.time;
            loading = true;
            try
            {
                scenes[index].setup();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject g in objects.ToArray().Where(g => g.transform.parent == null))
                Wake(g);
            // The new scene is started before the player can touch it.
            StartAll();
        }

        static IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(t.children.ToArray().SelectMany(Tree));

        static IEnumerable<MonoBehaviour> Behaviours(GameObject g) => Tree(g.transform).SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>().ToArray());

        /// <summary>Awake for each behaviour not yet awake, once the object is active in a scene.</summary>
        internal static void Wake(GameObject g)
        {
            if (loading || g.prefab || !g.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in Behaviours(g).Where(b => !b.awoken && b.gameObject.activeInHierarchy))
            {
                b.awoken = true;
                // No OnEnable is sent after Awake, and SetActive(false) sends no OnDisable, unlike
                // Unity.
                Call(b, "Awake");
            }
        }

        static IEnumerable<MonoBehaviour> Running() =>
            objects.ToArray().Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray())
                .Where(b => !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy);

        static void StartAll()
        {
            for (MonoBehaviour[] due; (due = Running().Where(b => !b.started).ToArray()).Length > 0;)
                foreach (MonoBehaviour b in due)
                {
                    b.started = true;
                    Call(b, "Start");
                }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Running().Where(b => b.started).ToArray())
                if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                    Call(b, message);
        }

        internal static void Send(GameObject g, string message, object arg)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                Call(b, message, arg);
        }

        /// <summary>Calls a message method found by name, private ones included; what it throws is logged, as Unity does.</summary>
        internal static void Call(MonoBehaviour b, string message, params object[] args)
        {
            if (!methods.TryGetValue((b.GetType(), message), out MethodInfo m))
                methods[(b.GetType(), message)] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
                return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        /// <summary>
        /// Only the first line of the stack trace is logged, unlike Unity, which logs the whole
        /// trace.
        /// </summary>
        static void Report(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        static void Advance(Routine r)
        {
            try
            {
                if (r.steps.MoveNext())
                {
                    // Any yield other than WaitForSeconds, such as a nested IEnumerator, a
                    // Coroutine or WaitForEndOfFrame, just resumes on the next frame, unlike
                    // Unity, which runs the nested routine or waits for the coroutine or event.
                    r.wait = r.steps.Current is WaitForSeconds w ? w.seconds : 0;
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
            routines.Remove(r);
        }

        /// <summary>Instantiate: a deep copy of the hierarchy, whose references inside it point at the copies.</summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped))
                            f.SetValue(c, mapped);
            Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name, original.transform.GetType()) { tag = original.tag, layer = original.layer };
            copy.SetActiveQuietly(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
                map[c] = copy.Attach(c.Copy());
            foreach (Transform child in original.transform.children.ToArray())
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (!(obj is null))
                doomed.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            if (obj is GameObject g)
            {
                Transform[] tree = Tree(g.transform).ToArray();
                foreach (MonoBehaviour b in Behaviours(g).Where(b => b.awoken))
                    Call(b, "OnDestroy");
                foreach (Transform t in tree)
                {
                    t.gameObject.destroyed = true;
                    t.gameObject.components.ForEach(c => c.destroyed = true);
                    objects.Remove(t.gameObject);
                }
                g.transform.Detach();
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.awoken)
                    Call(b, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
                obj.destroyed = true;
        }

        static void SetActiveQuietly(this GameObject g, bool value)
        {
            bool wasLoading = loading;
            loading = true;
            g.SetActive(value);
            loading = wasLoading;
        }
    }
}
