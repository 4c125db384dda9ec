// Stand-in for Unity's rendering and animation types (UnityEngine). Nothing is drawn: renderers keep
// what they are given, a sprite's size is its rect over its pixels per unit.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        /// <summary>
        /// Width and height are dropped here; Unity's texture keeps its size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>
        /// The pivot is dropped, unlike Unity, which keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
    }

    public class Renderer : Component
    {
        public string sortingLayerName { get; set; }

        internal virtual Vector2 Size => Vector2.zero;

        /// <summary>The sprite's size times the object's scale, centred on the object.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(Size.x * s.x), Mathf.Abs(Size.y * s.y), 0));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        internal override Vector2 Size => sprite == null ? Vector2.zero : new Vector2(sprite.rect.width, sprite.rect.height) / sprite.pixelsPerUnit;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Gives a shader for any name, where Unity gives null for a name it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) { }
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[0];
        internal Color startColor, endColor;
        internal float startWidth, endWidth;

        public Material material { get; set; }
        public bool useWorldSpace { get; set; }

        public void SetVertexCount(int count) => System.Array.Resize(ref positions, count);
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }

        internal override Component Copy()
        {
            LineRenderer copy = (LineRenderer)base.Copy();
            copy.positions = (Vector3[])positions.Clone();
            return copy;
        }
    }

    public class CanvasRenderer : Component { }

    public struct AnimatorStateInfo
    {
        /// <summary>
        /// Always false, whereas Unity compares the name with the current state.
        /// </summary>
        public bool IsName(string name) => false;
    }

    /// <summary>Keeps its int parameters and triggers; no state is ever current.</summary>
    public class Animator : Behaviour
    {
        internal Dictionary<string, int> ints = new Dictionary<string, int>();
        internal HashSet<string> triggers = new HashSet<string>();

        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
        public void SetTrigger(string name) => triggers.Add(name);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();

        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.ints = new Dictionary<string, int>(ints);
            copy.triggers = new HashSet<string>(triggers);
            return copy;
        }
    }
}
