// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform. The scene and the frame that run them are in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { HideAndDontSave = 61 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }
        public HideFlags hideFlags { get; set; }

        // As in Unity, a destroyed object compares equal to null and is false.
        static bool Gone(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only GameObjects can be copied here; passing a component throws InvalidCastException,
        /// unlike Unity, which copies the component's whole GameObject and returns the copied
        /// component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Player.Clone((GameObject)(Object)original);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Player.Clone((GameObject)(Object)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)(Object)copy;
        }

        public static void Destroy(Object obj, float t = 0f) => Player.DestroyLater(obj, t);
        public static void DestroyImmediate(Object obj) => Player.DestroyNow(obj);
        /// <summary>
        /// A component passed here throws InvalidCastException, unlike Unity, which applies the
        /// call to the component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).transform.root.gameObject.kept = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, kept;
        bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Player.objects.Add(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Player.Wake(this);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type));
            Player.Wake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
                return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// The name is matched exactly, so a "/" path finds nothing, unlike Unity, which walks the
        /// hierarchy by such a path.
        /// </summary>
        public static GameObject Find(string name) => Player.Scene().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => Player.Scene().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name => gameObject.name;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// A plain hierarchy: a child's world position is its parent's plus the parent's scale times
    /// its local position. Rotation is kept, not applied.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform mParent;
        Vector3 mEuler;
        Quaternion mRotation = Quaternion.identity;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        internal Vector3 lossyScale => mParent == null ? localScale : Scale(mParent.lossyScale, localScale);
        internal Transform root => mParent == null ? this : mParent.root;

        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public Vector3 position
        {
            get => mParent == null ? localPosition : mParent.position + Scale(mParent.lossyScale, localPosition);
            set
            {
                if (mParent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 s = mParent.lossyScale, d = value - mParent.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => mRotation;
            set
            {
                mRotation = value;
                // The angle comes out between -360 and 360, so Euler(0, 0, -90) reads back as -90,
                // unlike Unity, which reports angles from 0 to 360 (here 270).
                mEuler = new Vector3(0, 0, 2 * Mathf.Atan2(value.z, value.w) * Mathf.Rad2Deg);
            }
        }

        public Vector3 eulerAngles
        {
            get => mEuler;
            set => rotation = Quaternion.Euler(value);
        }

        public Transform parent
        {
            get => mParent;
            set => SetParent(value);
        }

        public void SetParent(Transform value)
        {
            Vector3 world = position;
            mParent?.children.Remove(this);
            mParent = value;
            value?.children.Add(this);
            // Only world position is kept; localScale and rotation stay as they were, so world
            // scale changes, unlike Unity, which also keeps world rotation and scale.
            position = world;
        }

        internal void Detach()
        {
            mParent?.children.Remove(this);
            mParent = null;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children are matched by exact name; a "/" path finds nothing, unlike Unity,
        /// which follows such paths.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
        public Transform FindChild(string name) => Find(name);
        /// <summary>
        /// The move is made in world axes without the object's rotation, unlike Unity, which by
        /// default moves along the object's own axes.
        /// </summary>
        public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These are plain stored values with no link to position, unlike Unity, where
        /// anchoredPosition moves the transform.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }
        public Vector2 pivot { get; set; }
    }
}
