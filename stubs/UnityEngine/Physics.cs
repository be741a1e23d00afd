// Headless Unity engine stand-in: colliders and raycasts. There is no 3D physics world, so a 3D raycast finds
// nothing; a 2D ray finds the enabled 2D box colliders on the masked layers that it crosses (nearest first), a ray
// with no direction those at its origin (a touch).
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
    }

    public class Collider2D : Behaviour
    {
        // The distance along the ray (direction normalised, or none: the origin only) where it enters; -1: missed.
        internal virtual float Cast(Vector2 origin, Vector2 direction, float distance) => -1f;
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Offset;
        [SerializeField] Vector2 m_Size = Vector2.one;

        internal override float Cast(Vector2 origin, Vector2 direction, float distance)
        {
            Vector3 center = transform.TransformPoint(new Vector3(m_Offset.x, m_Offset.y, 0f));
            Vector3 scale = transform.lossyScale;
            float hx = Mathf.Abs(m_Size.x * scale.x) * 0.5f, hy = Mathf.Abs(m_Size.y * scale.y) * 0.5f;
            float enter = 0f, exit = distance;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x - center.x : origin.y - center.y;
                float d = axis == 0 ? direction.x : direction.y;
                float h = axis == 0 ? hx : hy;
                if (Mathf.Abs(d) < 1e-6f)
                {
                    if (Mathf.Abs(o) > h) return -1f;
                    continue;
                }
                float t1 = (-h - o) / d, t2 = (h - o) / d;
                enter = Mathf.Max(enter, Mathf.Min(t1, t2));
                exit = Mathf.Min(exit, Mathf.Max(t1, t2));
            }
            return enter <= exit ? enter : -1f;
        }
    }

    public struct RaycastHit
    {
        public Collider collider => null;
    }

    public struct RaycastHit2D
    {
        internal Collider2D m_Collider;

        public Collider2D collider => m_Collider;
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray) => new RaycastHit[0];

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new System.Collections.Generic.List<(float at, RaycastHit2D hit)>();
            Vector2 dir = direction.sqrMagnitude > 0f ? direction.normalized : Vector2.zero;
            foreach (Object o in Engine.FindLive(typeof(Collider2D)))
            {
                var c = (Collider2D)o;
                if (!c.isActiveAndEnabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float at = c.Cast(origin, dir, distance);
                if (at >= 0f) hits.Add((at, new RaycastHit2D { m_Collider = c }));
            }
            hits.Sort((a, b) => a.at.CompareTo(b.at));
            return hits.ConvertAll(h => h.hit).ToArray();
        }
    }
}
