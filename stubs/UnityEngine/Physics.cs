// Stand-in for Unity's physics, plainly: box colliders, RaycastAll over world boxes, and trigger
// enters for colliders on objects with a Rigidbody (3D, and 2D on the x-y plane).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Colliders come from the engine's lists: for trigger tests each box is mapped into world
    /// space, and for raycasts the ray is mapped into each collider's local space; the overlapping
    /// pairs of one frame are kept so that the next frame can tell new contacts.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal bool Live { get { return !m_Destroyed && gameObject.activeInHierarchy; } }

        internal virtual Vector3 Center { get { return Vector3.zero; } }
        internal virtual Vector3 Size { get { return Vector3.zero; } }

        /// <summary>
        /// The world box around the collider's corners, and its centre.
        /// </summary>
        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            // Takes an axis-aligned box around the rotated corners, so a turned box tests larger
            // than it is, unlike Unity's oriented overlap.
            Vector3 pos = transform.position, scale = transform.lossyScale;
            Quaternion rot = transform.rotation;
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = Center + Vector3.Scale(Size, new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
                Vector3 w = pos + rot * Vector3.Scale(scale, corner);
                min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Size { get { return size; } }
    }

    public class Rigidbody : Component
    {
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider.transform; } }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        internal static HashSet<Tuple<object, object>> s_Pairs = new HashSet<Tuple<object, object>>();

        /// <summary>
        /// Every live collider on the mask's layers that the segment crosses, nearest first.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 end = origin + direction.normalized * maxDistance;
            foreach (Collider c in Engine.s_Colliders.ToArray())
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 a = c.transform.InverseTransformPoint(origin);
                Vector3 b = c.transform.InverseTransformPoint(end);
                float t;
                // A segment that starts inside the box hits with distance 0, whereas Unity's
                // raycasts skip colliders that contain the origin.
                if (Segment(a - c.Center, b - c.Center, c.Size * 0.5f, out t))
                {
                    hits.Add(new RaycastHit { collider = c, distance = maxDistance * t });
                }
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        /// <summary>
        /// Slab test of a segment against a box centred at the origin; t is where it enters.
        /// </summary>
        static bool Segment(Vector3 a, Vector3 b, Vector3 half, out float t)
        {
            float enter = 0, exit = 1;
            float[] from = { a.x, a.y, a.z }, to = { b.x, b.y, b.z }, h = { half.x, half.y, half.z };
            for (int i = 0; i < 3; i++)
            {
                float d = to[i] - from[i];
                if (Math.Abs(d) < 1e-7f)
                {
                    if (from[i] < -h[i] || from[i] > h[i])
                    {
                        t = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (-h[i] - from[i]) / d, t2 = (h[i] - from[i]) / d;
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            t = enter;
            return enter <= exit;
        }

        static bool Overlap(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB)
        {
            return minA.x < maxB.x && minB.x < maxA.x && minA.y < maxB.y && minB.y < maxA.y && minA.z < maxB.z && minB.z < maxA.z;
        }

        static Tuple<object, object> Key(object a, object b)
        {
            return a.GetHashCode() < b.GetHashCode() ? Tuple.Create(a, b) : Tuple.Create(b, a);
        }

        /// <summary>
        /// Each frame: a collider under a Rigidbody against every other; a pair that newly overlaps
        /// (one side a trigger) calls OnTriggerEnter(other) on both objects.
        /// </summary>
        internal static void CheckTriggers()
        {
            HashSet<Tuple<object, object>> now = new HashSet<Tuple<object, object>>();
            Collider[] all = Engine.s_Colliders.ToArray();
            foreach (Collider a in all)
            {
                if (!a.Live || a.attachedRigidbody == null)
                {
                    continue;
                }
                Rigidbody body = a.attachedRigidbody;
                Vector3 minA, maxA;
                a.WorldBox(out minA, out maxA);
                foreach (Collider b in all)
                {
                    if (b == a || !b.Live || (!a.isTrigger && !b.isTrigger))
                    {
                        continue;
                    }
                    Vector3 minB, maxB;
                    b.WorldBox(out minB, out maxB);
                    if (Overlap(minA, maxA, minB, maxB) && b.attachedRigidbody != body)
                    {
                        Tuple<object, object> key = Key(a, b);
                        if (now.Add(key) && !s_Pairs.Contains(key))
                        {
                            // Only enter messages are sent; Unity also sends OnTriggerStay and
                            // OnTriggerExit.
                            a.gameObject.SendMessage("OnTriggerEnter", b);
                            b.gameObject.SendMessage("OnTriggerEnter", a);
                        }
                    }
                }
            }
            foreach (Collider2D a in Engine.s_Colliders2D.ToArray())
            {
                if (!a.Live || a.GetComponent<Rigidbody2D>() == null)
                {
                    continue;
                }
                foreach (Collider2D b in Engine.s_Colliders2D.ToArray())
                {
                    if (b != a && b.Live && (a.isTrigger || b.isTrigger) && a.Overlaps(b))
                    {
                        Tuple<object, object> key = Key(a, b);
                        if (now.Add(key) && !s_Pairs.Contains(key))
                        {
                            a.gameObject.SendMessage("OnTriggerEnter2D", b);
                            b.gameObject.SendMessage("OnTriggerEnter2D", a);
                        }
                    }
                }
            }
            s_Pairs = now;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        internal bool Live { get { return !m_Destroyed && gameObject.activeInHierarchy; } }

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position + (Vector3)offset, b = other.transform.position + (Vector3)other.offset;
            // Ignores rotation and scale; Unity's BoxCollider2D follows both.
            return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Rigidbody2D : Component
    {
    }
}
