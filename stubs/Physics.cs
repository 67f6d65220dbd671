// Stand-in for the Unity engine's physics (UnityEngine.Physics, Collider, BoxCollider, Rigidbody, Ray, RaycastHit):
// axis-aligned boxes, ray casts and trigger enter/exit. Not the engine: just enough for the game's scripts to run here.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger { get; set; }

        internal bool IsLive { get { return !isDestroyed && owner.activeInHierarchy; } }

        // World-space axis-aligned bounds.
        internal virtual void GetBounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }

        public BoxCollider()
        {
            center = Vector3.zero;
            size = Vector3.one;
        }

        // The box of the 8 transformed corners.
        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            // Ray casts and trigger checks here use the world axis-aligned box around the rotated
            // corners. A rotated box therefore covers more space than in Unity, which tests the
            // oriented box itself.
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            Vector3 half = size / 2f;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                Vector3 p = transform.ToWorld(corner);
                min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; }

        public Rigidbody()
        {
            useGravity = true;
        }
    }

    public struct Ray
    {
        private Vector3 rayOrigin;
        private Vector3 rayDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            rayOrigin = origin;
            rayDirection = direction.normalized;
        }

        internal Vector3 origin { get { return rayOrigin; } }
        internal Vector3 direction { get { return rayDirection; } }
    }

    public struct RaycastHit
    {
        internal Collider hitCollider;
        internal float hitDistance;

        public Collider collider { get { return hitCollider; } }
    }

    public static class Physics
    {
        private static Dictionary<(long, long), (Collider, Collider)> touching = new Dictionary<(long, long), (Collider, Collider)>();

        // The nearest hit among active, enabled colliders.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        // Every hit, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in LiveColliders())
            {
                Vector3 min, max;
                c.GetBounds(out min, out max);
                float distance;
                if (HitsBox(ray, min, max, maxDistance, out distance))
                    hits.Add(new RaycastHit { hitCollider = c, hitDistance = distance });
            }
            // Hits are sorted nearest first here, while Unity's RaycastAll returns its results in
            // no guaranteed order.
            hits.Sort((a, b) => a.hitDistance.CompareTo(b.hitDistance));
            return hits.ToArray();
        }

        internal static void Reset()
        {
            touching.Clear();
        }

        // Each object with a Rigidbody gets OnTriggerEnter/OnTriggerExit for the boxes it starts or stops
        // overlapping, when one of the two boxes is a trigger; so does the other box's object.
        internal static void UpdateTriggers()
        {
            List<Box> boxes = new List<Box>();
            foreach (Collider c in LiveColliders())
            {
                Box box = new Box { collider = c, body = BodyOf(c) };
                c.GetBounds(out box.min, out box.max);
                boxes.Add(box);
            }
            Dictionary<(long, long), (Collider, Collider)> now = new Dictionary<(long, long), (Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            foreach (Box a in boxes)
            {
                if (a.body == null) continue;
                foreach (Box b in boxes)
                {
                    if (ReferenceEquals(a.body, b.body) || !(a.collider.isTrigger || b.collider.isTrigger)) continue;
                    if (!Overlap(a.min, a.max, b.min, b.max)) continue;
                    var key = Key(a.collider, b.collider);
                    if (now.ContainsKey(key)) continue;
                    now[key] = (a.collider, b.collider);
                    if (!touching.ContainsKey(key)) entered.Add((a.collider, b.collider));
                }
            }
            List<(Collider, Collider)> exited = new List<(Collider, Collider)>();
            foreach (var pair in touching)
            {
                if (now.ContainsKey(pair.Key)) continue;
                // A box that was switched off or removed leaves without a message, as in Unity.
                if (pair.Value.Item1.IsLive && pair.Value.Item2.IsLive) exited.Add(pair.Value);
            }
            touching = now;
            // Only enter and exit messages are sent here; Unity also sends OnTriggerStay on every
            // physics step while a pair keeps overlapping.
            foreach (var pair in entered) Notify(pair.Item1, pair.Item2, "OnTriggerEnter");
            foreach (var pair in exited) Notify(pair.Item1, pair.Item2, "OnTriggerExit");
        }

        // The same pair of boxes in either order.
        private static (long, long) Key(Collider a, Collider b)
        {
            return a.order < b.order ? (a.order, b.order) : (b.order, a.order);
        }

        private class Box
        {
            public Collider collider;
            public Rigidbody body;
            public Vector3 min;
            public Vector3 max;
        }

        private static void Notify(Collider own, Collider other, string message)
        {
            Rigidbody body = BodyOf(own);
            GameObject bodyObject = body != null ? body.owner : own.owner;
            if (bodyObject.activeInHierarchy) Lifecycle.SendToObject(bodyObject, message, other);
            if (other.owner.activeInHierarchy && !ReferenceEquals(other.owner, bodyObject)) Lifecycle.SendToObject(other.owner, message, own);
        }

        // The Rigidbody a collider moves with: on its own object or the nearest parent.
        private static Rigidbody BodyOf(Collider c)
        {
            for (Transform t = c.transform; !ReferenceEquals(t, null); t = t.parentTransform)
            {
                Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                if (body != null) return body;
            }
            return null;
        }

        private static List<Collider> LiveColliders()
        {
            List<Collider> result = new List<Collider>();
            foreach (Component c in EnginePlayer.components)
            {
                Collider collider = c as Collider;
                if (collider != null && collider.IsLive) result.Add(collider);
            }
            return result;
        }

        private static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
        {
            return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
        }

        // Slab test of a ray against a box; a ray starting inside hits at distance 0.
        private static bool HitsBox(Ray ray, Vector3 min, Vector3 max, float maxDistance, out float distance)
        {
            double tMin = 0, tMax = maxDistance;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(d[i]) < 1e-9)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                double t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { double tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tMin) tMin = t1;
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            // A ray that starts inside a box hits it at distance 0 here, while Unity's ray casts
            // skip colliders that contain the ray's origin.
            distance = (float)tMin;
            return true;
        }
    }
}
