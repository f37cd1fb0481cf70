// Stand-in for the Unity engine's physics: colliders as axis-aligned volumes (rotation ignored),
// trigger and collision messages, raycasts, and bodies that only hold their velocities (no
// gravity, no solving). Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Colliders are tested pairwise on each step. Any overlap that involves a trigger raises
    /// trigger messages, and a new solid contact with a body raises one collision enter. Unlike
    /// Unity, triggers fire with no Rigidbody on either side, and OnCollisionStay and
    /// OnCollisionExit are never sent.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct LayerMask
    {
        // The engine's built-in layer names; the host names the others.
        public static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI",
            "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        public int value;

        public static int NameToLayer(string layerName) { return Array.IndexOf(layerNames, layerName); }
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody body) return body;
                return null;
            }
        }

        internal Vector3 WorldCenter(Vector3 center) { return transform.position + Vector3.Scale(transform.lossyScale, center); }
        internal virtual Vector3 Extents { get { return Vector3.zero; } }
        internal virtual float Radius { get { return -1f; } }
        internal abstract Vector3 Center { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center { get { return WorldCenter(center); } }
        internal override Vector3 Extents
        {
            get { Vector3 s = Vector3.Scale(transform.lossyScale, size) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 Center { get { return WorldCenter(center); } }
        internal override float Radius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
    }

    // The terrain itself is not rebuilt: its collider holds the terrain data and has no volume.
    public class TerrainCollider : Collider
    {
        public TerrainData terrainData;

        internal override Vector3 Center { get { return transform.position; } }
    }

    public class TerrainData : Object
    {
        public TreeInstance[] treeInstances = new TreeInstance[0];

        public int treeInstanceCount { get { return treeInstances.Length; } }
        public TreeInstance GetTreeInstance(int index) { return treeInstances[index]; }
    }

    public struct TreeInstance
    {
        public Vector3 position;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public bool detectCollisions = true;

        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void MoveRotation(Quaternion rot) { rotation = rot; }

        /// <summary>
        /// Unity applies forces during the next physics step, but here the velocity changes at
        /// once, so reading it right after the call already shows the change.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mode); }

        /// <summary>
        /// Change divides torque by mass, whereas Unity scales torque by the body's inertia tensor,
        /// so angular results differ from the engine's.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += Change(torque, mode); }

        Vector3 Change(Vector3 amount, ForceMode mode)
        {
            if (isKinematic) return Vector3.zero;
            if (mode == ForceMode.Force || mode == ForceMode.Impulse) amount /= mass;
            return mode == ForceMode.Force || mode == ForceMode.Acceleration ? amount * Time.fixedDeltaTime : amount;
        }
    }

    /// <summary>
    /// Joints here only hold connectedBody; nothing constrains the bodies as Unity's joints do.
    /// </summary>
    public class Joint : Component
    {
        public Rigidbody connectedBody;
    }

    public class FixedJoint : Joint { }

    public class ConfigurableJoint : Joint { }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        // The body's transform where the collider belongs to a Rigidbody, as in the engine.
        public Transform transform
        {
            get { return collider == null ? null : collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform; }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> contactPairs = new HashSet<(Collider, Collider)>();

        static Collider[] Live()
        {
            // TerrainCollider is left out, so raycasts and triggers never meet terrain, whereas
            // Unity's terrain collider is hit by raycasts.
            return EngineHost.Objects().Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<Collider>()
                .Where(c => c.enabled && !(c is TerrainCollider)).ToArray();
        }

        internal static void Clear()
        {
            triggerPairs.Clear();
            contactPairs.Clear();
        }

        // One fixed step: trigger enter/stay/exit and collision enter for overlapping pairs.
        internal static void Step()
        {
            Collider[] live = Live();
            var triggers = new HashSet<(Collider, Collider)>();
            var contacts = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        triggers.Add((a, b));
                        string message = triggerPairs.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                        Send(a, b, message);
                    }
                    else if (a.attachedRigidbody != null || b.attachedRigidbody != null)
                    {
                        contacts.Add((a, b));
                        if (!contactPairs.Contains((a, b))) Collide(a, b);
                    }
                }
            // A pair whose collider was disabled or destroyed is dropped without an exit message.
            foreach (var pair in triggerPairs)
                if (!triggers.Contains(pair) && live.Contains(pair.Item1) && live.Contains(pair.Item2)) Send(pair.Item1, pair.Item2, "OnTriggerExit");
            triggerPairs = triggers;
            contactPairs = contacts;
        }

        static void Send(Collider a, Collider b, string message)
        {
            if (a) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            if (b && a) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
        }

        static void Collide(Collider a, Collider b)
        {
            Vector3 va = a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector3.zero;
            Vector3 vb = b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero;
            a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b, relativeVelocity = va - vb }, SendMessageOptions.DontRequireReceiver);
            if (b && a) b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a, relativeVelocity = vb - va }, SendMessageOptions.DontRequireReceiver);
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a.Radius >= 0 && b.Radius >= 0) return (a.Center - b.Center).magnitude <= a.Radius + b.Radius;
            if (a.Radius >= 0 || b.Radius >= 0)
            {
                Collider sphere = a.Radius >= 0 ? a : b, box = sphere == a ? b : a;
                Vector3 c = sphere.Center, min = box.Center - box.Extents, max = box.Center + box.Extents;
                var closest = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
                return (closest - c).magnitude <= sphere.Radius;
            }
            Vector3 d = a.Center - b.Center, e = a.Extents + b.Extents;
            return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // Hits on enabled colliders of active objects in the mask, nearest first; a collider the
        // ray starts inside is not hit.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            direction = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider collider in Live())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                float distance = collider.Radius >= 0 ? HitSphere(origin, direction, collider) : HitBox(origin, direction, collider);
                if (distance >= 0 && distance <= maxDistance)
                    hits.Add(new RaycastHit { collider = collider, distance = distance, point = origin + direction * distance });
            }
            // Sorting by distance goes beyond Unity, whose RaycastAll returns hits in no set
            // order.
            return hits.OrderBy(hit => hit.distance).ToArray();
        }

        static float HitSphere(Vector3 origin, Vector3 direction, Collider sphere)
        {
            Vector3 oc = origin - sphere.Center;
            float b = Vector3.Dot(oc, direction), c = oc.sqrMagnitude - sphere.Radius * sphere.Radius, disc = b * b - c;
            if (c <= 0 || disc < 0) return -1f;
            return -b - (float)Math.Sqrt(disc);
        }

        static float HitBox(Vector3 origin, Vector3 direction, Collider box)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            Vector3 min = box.Center - box.Extents, max = box.Center + box.Extents;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1f;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near > far || near < 0 ? -1f : near;
        }
    }
}
