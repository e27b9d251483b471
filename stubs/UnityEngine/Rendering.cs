// Stands in for Unity's Camera, Physics raycasts against BoxColliders, renderers, sprites and materials.
namespace UnityEngine
{
    // Perspective camera looking along its local +z.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (var go in Player.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        float tan => (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(0.5f + 0.5f * l.x / (l.z * tan * aspect), 0.5f + 0.5f * l.y / (l.z * tan), l.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            var d = new Vector3((s.x / Screen.width - 0.5f) * 2 * tan * aspect, (s.y / Screen.height - 0.5f) * 2 * tan, 1);
            return new Ray(transform.position, transform.rotation * d);
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        // Nearest enabled BoxCollider of an active object along the ray, tested in the box's local space.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            float maxDistance = float.PositiveInfinity;
            hitInfo = default;
            bool any = false;
            foreach (var go in Player.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go._components)
                {
                    if (!(c is BoxCollider b) || !b.enabled) continue;
                    var o = b.transform.InverseTransformPoint(ray.origin);
                    var d = b.transform.InverseTransformPoint(ray.origin + ray.direction) - o;
                    Vector3 lo = b.size * -0.5f, hi = b.size * 0.5f;
                    // Because t0 starts at 0, a ray whose origin lies inside a box reports a hit
                    // at the origin. Unity's Raycast does not detect colliders that contain the
                    // ray's origin.
                    float t0 = 0, t1 = maxDistance;
                    if (Slab(o.x, d.x, lo.x, hi.x, ref t0, ref t1) && Slab(o.y, d.y, lo.y, hi.y, ref t0, ref t1) && Slab(o.z, d.z, lo.z, hi.z, ref t0, ref t1))
                    {
                        maxDistance = t0;
                        hitInfo = new RaycastHit { collider = b, point = ray.GetPoint(t0) };
                        any = true;
                    }
                }
            }
            return any;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1)
        {
            if (System.Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
            float a = (lo - o) / d, b = (hi - o) / d;
            if (a > b) { var s = a; a = b; b = s; }
            if (a > t0) t0 = a;
            if (b < t1) t1 = b;
            return t0 <= t1;
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool _enabled = true;
        public bool enabled { get => _enabled; set => _enabled = value; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Renderer : Component
    {
        [SerializeField] Material _material;
        public Material material { set => _material = value; }
        public Material sharedMaterial => _material;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
        /// <summary>
        /// This property is never set, so rect always has zero width and height here, while Unity
        /// gives the sprite's rectangle within its texture.
        /// </summary>
        public Rect rect { get; }
    }

    public class Material : Object { }
}
