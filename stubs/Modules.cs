// Stand-in of Unity's physics, camera, renderers, animator and audio, not Unity itself: physics
// on axis-aligned boxes, an orthographic camera, and renderers and audio that only keep their state.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Colliders on objects in Engine.objects are tested as axis-aligned boxes from offset, size
    /// and lossy scale, so rotation is ignored, unlike in Unity; camera rays point along +z for
    /// Physics.Raycast.
    /// </summary>
    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>Each name gets one fixed index; new names take the next free one.</summary>
        public static int NameToLayer(string name)
        {
            // Unity returns -1 for an undefined layer name; this stub adds the name instead.
            if (!names.Contains(name))
                names.Add(name);
            return names.IndexOf(name);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
                mask |= 1 << NameToLayer(name);
            return mask;
        }
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        void box(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector2 centre = (Vector2)transform.position + Vector2.Scale(offset, s);
            Vector2 half = new Vector2(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y)) / 2;
            min = centre - half;
            max = centre + half;
        }

        internal bool contains(Vector2 p) { Vector2 a, b; box(out a, out b); return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y; }
        internal bool overlaps(Collider2D o)
        {
            Vector2 a, b, c, d;
            box(out a, out b);
            o.box(out c, out d);
            return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y;
        }
    }

    public class BoxCollider2D : Collider2D { }
    /// <summary>
    /// It is tested as a box here; Unity uses the capsule's rounded shape.
    /// </summary>
    public class CapsuleCollider2D : Collider2D { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled BoxCollider of an active object in the mask along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            // Unlike Unity, a box that holds the ray origin is hit at distance 0 here, and
            // distance is measured in lengths of the unnormalized direction.
            hitInfo = new RaycastHit { distance = maxDistance };
            foreach (GameObject g in Engine.objects)
                if (g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
                    foreach (BoxCollider box in g.GetComponents<BoxCollider>())
                    {
                        float distance;
                        if (box.enabled && hits(box, ray, out distance) && distance <= hitInfo.distance)
                            hitInfo = new RaycastHit { collider = box, distance = distance };
                    }
            return hitInfo.collider != null;
        }

        static bool hits(BoxCollider box, Ray ray, out float distance)
        {
            Vector3 s = box.transform.lossyScale, c = box.transform.position + Vector3.Scale(box.center, s);
            float near = 0, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { c.x - System.Math.Abs(box.size.x * s.x) / 2, c.y - System.Math.Abs(box.size.y * s.y) / 2, c.z - System.Math.Abs(box.size.z * s.z) / 2 };
            float[] hi = { 2 * c.x - lo[0], 2 * c.y - lo[1], 2 * c.z - lo[2] };
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public static class Physics2D
    {
        /// <summary>Only the zero direction the game uses: the enabled 2D collider of an active
        /// object in the mask that holds the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            foreach (GameObject g in Engine.objects)
                if (g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
                    foreach (Collider2D c in g.GetComponents<Collider2D>())
                        if (c.enabled && c.contains(origin))
                            return new RaycastHit2D { collider = c };
            return new RaycastHit2D();
        }
    }

    /// <summary>An orthographic camera looking along +z at a Screen-sized view.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int cullingMask = -1;

        public Ray ScreenPointToRay(Vector3 p)
        {
            // Unity starts the ray at the near clip plane and follows camera rotation; this stub
            // starts at the camera's z.
            float pixelsPerUnit = Screen.height / (2 * orthographicSize);
            Vector3 c = transform.position;
            return new Ray(new Vector3(c.x + (p.x - Screen.width / 2f) / pixelsPerUnit, c.y + (p.y - Screen.height / 2f) / pixelsPerUnit, c.z), Vector3.forward);
        }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        Material _material;
        public Material material { get { return _material ?? (_material = new Material()); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    /// <summary>With no controller: a state's tag is current while the bool parameter of that name
    /// is true, and in the frame after the trigger of that name was set.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> triggers = new Dictionary<string, int>();

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetTrigger(string name) { triggers[name] = Time.frameCount; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(this); }

        internal bool isTag(string tag) { int frame; return GetBool(tag) || triggers.TryGetValue(tag, out frame) && frame == Time.frameCount - 1; }
    }

    public struct AnimatorStateInfo
    {
        readonly Animator animator;
        internal AnimatorStateInfo(Animator animator) { this.animator = animator; }
        public bool IsTag(string tag) { return animator.isTag(tag); }
    }

    public class AudioClip : Object { }

    /// <summary>Keeps what it plays; it makes no sound.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        /// <summary>
        /// isPlaying stays true until Stop here; in Unity it turns false when a non-looping clip
        /// ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
    }
}
