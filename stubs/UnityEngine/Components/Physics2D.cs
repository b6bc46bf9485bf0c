// Stand-in for the Unity engine's 2D physics: Rigidbody2D, Collider2D, BoxCollider2D, Physics2D.Raycast
// and RaycastHit2D. Nothing is simulated; raycasts test the colliders' world boxes.
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float drag;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        /// <summary>Impulse adds force / mass to the velocity; Force adds that over one physics step.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (isKinematic || mass <= 0f) return;
            Vector2 change = force / mass;
            // Force changes the velocity at once here, scaled by fixedDeltaTime, while Unity
            // applies it at the next physics step.
            velocity += mode == ForceMode2D.Impulse ? change : change * Time.fixedDeltaTime;
        }
    }

    /// <summary>A plain Collider2D covers a unit box around its transform.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        internal virtual Vector2 LocalSize { get { return Vector2.one; } }

        /// <summary>The world box: transform.position (plus the offset) with the size scaled by the transform.</summary>
        public Bounds bounds
        {
            get
            {
                // Rotation is ignored: the box stays axis-aligned at the scaled size, where
                // Unity's bounds enclose the rotated shape.
                Vector3 scale = transform.lossyScale;
                Vector2 size = LocalSize;
                var worldSize = new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0f);
                return new Bounds(transform.TransformPoint(offset), worldSize);
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 LocalSize { get { return size; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity); }

        /// <summary>The nearest enabled collider on an active object that the ray meets within distance;
        /// one holding the origin is met at distance 0 (so a zero direction tests the point).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            // No layer mask is applied, so colliders on the Ignore Raycast layer, which Unity's
            // default query skips, are hit too.
            Vector2 dir = direction.sqrMagnitude > 0f ? direction.normalized : Vector2.zero;
            var best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                if (!collider.enabled) continue;
                Bounds b = collider.bounds;
                if (!Intersect(origin, dir, b.min, b.max, out float t, out Vector2 normal) || t > distance || t >= bestT) continue;
                bestT = t;
                best = new RaycastHit2D { collider = collider, point = origin + dir * t, normal = normal, distance = t };
            }
            return best;
        }

        private static bool Intersect(Vector2 p_origin, Vector2 p_dir, Vector2 p_min, Vector2 p_max, out float p_t, out Vector2 p_normal)
        {
            p_t = 0f;
            p_normal = -p_dir;
            if (p_origin.x >= p_min.x && p_origin.x <= p_max.x && p_origin.y >= p_min.y && p_origin.y <= p_max.y) return true;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? p_origin.x : p_origin.y, d = axis == 0 ? p_dir.x : p_dir.y;
                float lo = axis == 0 ? p_min.x : p_min.y, hi = axis == 0 ? p_max.x : p_max.y;
                if (d == 0f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
                if (t1 > tMin)
                {
                    tMin = t1;
                    p_normal = axis == 0 ? new Vector2(-Mathf.Sign(d), 0f) : new Vector2(0f, -Mathf.Sign(d));
                }
                tMax = Mathf.Min(tMax, t2);
            }
            if (tMin > tMax || tMin < 0f) return false;
            p_t = tMin;
            return true;
        }
    }
}
