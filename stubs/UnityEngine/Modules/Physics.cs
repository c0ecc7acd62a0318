// Stand-in for UnityEngine's physics module (engine not available here): colliders are boxes in world space.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Raycasts against the colliders of active objects, and once a frame (StepFrame, called by the
    /// player loop after FixedUpdate) trigger and collision messages for colliders whose world boxes
    /// overlap. Rigidbodies only fall (see Rigidbody); any two overlapping colliders meet, with or
    /// without one, except two on one object or on an object and its descendant (Unity's compound
    /// colliders).
    /// </summary>
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2); // every layer but "Ignore Raycast"

        private static List<Contact> touching = new List<Contact>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float distance;
                Vector3 normal;
                if (c.IntersectRay(ray.origin, ray.direction, out distance, out normal) && distance <= maxDistance
                    && (!found || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit(c, ray.GetPoint(distance), normal, distance);
                    found = true;
                }
            }
            return found;
        }

        /// <summary>One physics step: Enter for new overlaps, Stay for lasting ones, Exit for ended ones.</summary>
        public static void StepFrame()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.Fall(Time.fixedDeltaTime);
            }
            List<Collider> live = LiveColliders();
            List<Bounds> boxes = live.ConvertAll(c => c.bounds);
            List<Contact> now = new List<Contact>();
            HashSet<Contact> before = new HashSet<Contact>(touching);
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (Overlap(boxes[i], boxes[j]) && !SameBody(live[i].transform, live[j].transform))
                    {
                        now.Add(new Contact(live[i], live[j]));
                    }
                }
            }
            HashSet<Contact> current = new HashSet<Contact>(now);
            foreach (Contact old in touching)
            {
                // Like Unity, nothing is sent when a collider is destroyed, disabled or deactivated.
                if (!current.Contains(old) && Alive(old.A) && Alive(old.B))
                {
                    Send(old, "Exit");
                }
            }
            touching = now;
            foreach (Contact c in now)
            {
                if (Alive(c.A) && Alive(c.B))
                {
                    Send(c, before.Contains(c) ? "Stay" : "Enter");
                }
            }
        }

        /// <summary>Whether a solid collider of the object touched another solid one at the last step.</summary>
        internal static bool Rests(GameObject go)
        {
            return touching.Exists(c => !c.A.isTrigger && !c.B.isTrigger && (c.A.gameObject == go || c.B.gameObject == go));
        }

        private static void Send(Contact c, string phase)
        {
            if (c.A.isTrigger || c.B.isTrigger)
            {
                c.A.gameObject.SendMessage("OnTrigger" + phase, c.B, SendMessageOptions.DontRequireReceiver);
                if (Alive(c.A) && Alive(c.B))
                {
                    c.B.gameObject.SendMessage("OnTrigger" + phase, c.A, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                c.A.gameObject.SendMessage("OnCollision" + phase, new Collision(c.B), SendMessageOptions.DontRequireReceiver);
                if (Alive(c.A) && Alive(c.B))
                {
                    c.B.gameObject.SendMessage("OnCollision" + phase, new Collision(c.A), SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        private static List<Collider> LiveColliders()
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (Alive(c))
                {
                    live.Add(c);
                }
            }
            return live;
        }

        private static bool Alive(Collider c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y
                && amin.z < bmax.z && bmin.z < amax.z;
        }

        private static bool SameBody(Transform a, Transform b)
        {
            return a == b || IsAncestor(a, b) || IsAncestor(b, a);
        }

        private static bool IsAncestor(Transform ancestor, Transform t)
        {
            for (Transform p = t.parent; p != null; p = p.parent)
            {
                if (p == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>An unordered pair of colliders, compared by reference.</summary>
        private struct Contact : System.IEquatable<Contact>
        {
            public readonly Collider A;
            public readonly Collider B;

            public Contact(Collider a, Collider b)
            {
                A = a;
                B = b;
            }

            public bool Equals(Contact o)
            {
                return (ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B)) || (ReferenceEquals(A, o.B) && ReferenceEquals(B, o.A));
            }

            public override bool Equals(object obj)
            {
                return obj is Contact c && Equals(c);
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B);
            }
        }
    }

    /// <summary>
    /// Gravity only: a body that is not kinematic falls until its collider touches a solid collider,
    /// and stays there (no forces, no bounce).
    /// </summary>
    public class Rigidbody : Component
    {
        private float fallSpeed;

        public bool isKinematic { get; set; }

        internal void Fall(float step)
        {
            if (isKinematic || Physics.Rests(gameObject))
            {
                fallSpeed = 0f;
                return;
            }
            // Speed grows by 9.81 per second each step (at a fixedDeltaTime of 0.02, about 0.196
            // after one step, moving the body about 0.004), and the fall stops only once the
            // collider already overlaps a solid one, so the body stays sunk in by up to one step's
            // fall, unlike Unity, which pushes touching bodies apart.
            fallSpeed += 9.81f * step;
            transform.position += Vector3.down * (fallSpeed * step);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        /// <summary>World-space box enclosing the collider.</summary>
        public virtual Bounds bounds
        {
            // In this stub a collider that is not a BoxCollider is only a point at its object's
            // position, so it overlaps nothing (Overlap needs a strict gap) and a ray always
            // misses it (IntersectRay returns false), unlike Unity, where its real shape is used.
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        internal virtual bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }
    }

    /// <summary>A box given in the object's local space, turned and scaled with its transform.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get { return WorldBox(transform, center, size); }
        }

        /// <summary>The world-space box enclosing a local box (center, size) of t.</summary>
        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            Matrix4x4 m = t.localToWorldMatrix;
            Vector3 h = size * 0.5f;
            Vector3 ax = m.MultiplyVector(new Vector3(h.x, 0f, 0f));
            Vector3 ay = m.MultiplyVector(new Vector3(0f, h.y, 0f));
            Vector3 az = m.MultiplyVector(new Vector3(0f, 0f, h.z));
            Bounds b = new Bounds(m.MultiplyPoint(center), Vector3.zero);
            b.extents = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            return b;
        }

        /// <summary>Slab test in the box's local space; a ray starting inside the box misses, as Unity.</summary>
        internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            Matrix4x4 toLocal = transform.localToWorldMatrix.inverse;
            Vector3 o = toLocal.MultiplyPoint(origin);
            Vector3 d = toLocal.MultiplyVector(direction);
            Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            Vector3 face = Vector3.zero;
            distance = 0f;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                float side = -1f;
                if (t1 > t2)
                {
                    float t = t1;
                    t1 = t2;
                    t2 = t;
                    side = 1f;
                }
                if (t1 > near)
                {
                    near = t1;
                    face = Vector3.zero;
                    face[i] = side;
                }
                far = Mathf.Min(far, t2);
                if (near > far)
                {
                    return false;
                }
            }
            if (near < 0f)
            {
                return false;
            }
            distance = near;
            normal = toLocal.transpose.MultiplyVector(face).normalized;
            return true;
        }
    }

    public struct RaycastHit
    {
        private readonly Collider m_Collider;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            m_Collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Collider collider
        {
            get { return m_Collider; }
        }

        public Transform transform
        {
            get { return m_Collider != null ? m_Collider.transform : null; }
        }
    }

    /// <summary>What an OnCollision message reports: the other collider.</summary>
    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; private set; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    /// <summary>Layer numbers and names: Unity's built-in layers and the project's own.</summary>
    public struct LayerMask
    {
        private static readonly string[] Names = new string[32];

        static LayerMask()
        {
            Names[0] = "Default";
            Names[1] = "TransparentFX";
            Names[2] = "Ignore Raycast";
            Names[4] = "Water";
            Names[5] = "UI";
            Names[8] = "Snapshot"; // TA_Helper.Layer.Snapshot
            Names[9] = "Cache"; // TA_Helper.Layer.Cache
            Names[11] = "MainCar";
            Names[12] = "AICar";
            Names[13] = "Terrain";
            Names[14] = "ChessPiece";
        }

        public int value { get; set; }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }

        /// <summary>-1 for an unknown name, as Unity.</summary>
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(Names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
