// Stand-in for the Unity engine's physics: sphere colliders, rigidbodies, raycasts, trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
        /// <summary>
        /// Every collider acts as a sphere here, and the base class gives a fixed radius of 0.5
        /// whatever its shape, unlike Unity's real collider shapes.
        /// </summary>
        internal virtual float Radius { get { return 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius { get { return radius; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        Vector3 force;
        public void AddForce(Vector3 f) { force += f; }
        internal void Move(float dt)
        {
            // No mass divides the force and no gravity is added, while Unity's default force mode
            // scales the force by one over the mass and gravity acts on bodies that use it.
            velocity += force * dt;
            force = Vector3.zero;
            transform.position += velocity * dt;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        internal static HashSet<int> ignored = new HashSet<int>();
        internal static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

        static int Key(int a, int b) { return Math.Min(a, b) * 32 + Math.Max(a, b); }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
                ignored.Add(Key(layer1, layer2));
            else
                ignored.Remove(Key(layer1, layer2));
        }

        static List<Collider> Active()
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
        }

        /// The nearest active collider on the mask's layers along the ray; one that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Active())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                Vector3 oc = origin - c.transform.position;
                float r = c.Radius, b = Vector3.Dot(oc, d), q = oc.sqrMagnitude - r * r;
                if (q <= 0 || b > 0 || b * b - q < 0)
                    continue;
                float t = -b - (float)Math.Sqrt(b * b - q);
                if (t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, point = origin + d * t, distance = t };
                }
            }
            return hitInfo.collider != null;
        }

        /// One fixed step: bodies move by their velocity, then new overlaps send their messages.
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                body.Move(dt);
            List<Collider> all = Active();
            var now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || ignored.Contains(Key(a.gameObject.layer, b.gameObject.layer)))
                        continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.Radius + b.Radius)
                        continue;
                    var pair = Tuple.Create(a, b);
                    now.Add(pair);
                    if (contacts.Contains(pair))
                        continue;
                    // Triggers fire here without any rigidbody, and only Enter is sent, where
                    // Unity needs a rigidbody on one side and also sends Stay and Exit messages.
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                    else if (a.attachedRigidbody || b.attachedRigidbody)
                    {
                        Vector3 point = a.transform.position + (b.transform.position - a.transform.position).normalized * a.Radius;
                        var contact = new[] { new ContactPoint { point = point } };
                        a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b, contacts = contact });
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a, contacts = contact });
                    }
                }
            contacts = now;
        }
    }
}
