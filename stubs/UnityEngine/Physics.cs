// Stand-in for the Unity engine (UnityEngine): a small physics without an engine: sphere colliders,
// Physics.Raycast (nearest hit), OnTriggerEnter when a trigger starts to overlap, falling Rigidbodies,
// FixedJoint (state only), LayerMask and RaycastHit.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Over the sphere colliders in PlayerLoop.components, makes gravity bodies fall, finds the
    /// nearest collider a ray enters, and reports trigger overlaps that have just begun; each frame
    /// the loop calls StepBodies before Update and CheckTriggers after LateUpdate, passing the set
    /// of pairs that overlapped in the last check.
    /// </summary>
    public class Physics
    {
        const float Gravity = -9.81f;

        // The nearest active collider that the ray enters within maxDistance, on a layer in layerMask
        // (a ray starting inside a collider does not hit it).
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
        {
            hitInfo = new RaycastHit();
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            if (len == 0f)
            {
                return false;
            }
            Vector3 d = new Vector3(direction.x / len, direction.y / len, direction.z / len);
            bool any = false;
            foreach (SphereCollider c in Active())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                c.World(out Vector3 center, out float r);
                Vector3 oc = new Vector3(origin.x - center.x, origin.y - center.y, origin.z - center.z);
                float b = oc.x * d.x + oc.y * d.y + oc.z * d.z;
                float cc = oc.x * oc.x + oc.y * oc.y + oc.z * oc.z - r * r;
                float disc = b * b - cc;
                if (cc <= 0f || disc < 0f)
                {
                    continue;
                }
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0f || t > maxDistance || (any && t >= hitInfo.distance))
                {
                    continue;
                }
                any = true;
                Vector3 p = new Vector3(origin.x + d.x * t, origin.y + d.y * t, origin.z + d.z * t);
                hitInfo = new RaycastHit
                {
                    point = p,
                    distance = t,
                    collider = c
                };
            }
            return any;
        }

        static SphereCollider[] Active()
        {
            return PlayerLoop.components.OfType<SphereCollider>().Where(c => !c.isDestroyed && c.enabled && c.gameObject.activeInHierarchy).ToArray();
        }

        // Non-kinematic bodies that use gravity fall.
        internal static void StepBodies()
        {
            float dt = Time.deltaTime;
            // Steps with the frame's deltaTime and lets bodies pass through colliders, unlike
            // Unity, which steps physics at a fixed timestep and resolves collisions.
            foreach (Rigidbody rb in PlayerLoop.components.OfType<Rigidbody>().ToArray())
            {
                if (rb.isDestroyed || rb.isKinematic || !rb.useGravity || !rb.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3 v = rb.velocity;
                v = new Vector3(v.x, v.y + Gravity * dt, v.z);
                rb.velocity = v;
                Vector3 p = rb.transform.position;
                rb.transform.position = new Vector3(p.x + v.x * dt, p.y + v.y * dt, p.z + v.z * dt);
            }
        }

        // Sends OnTriggerEnter to both objects of each pair with a trigger that began to overlap.
        internal static void CheckTriggers(HashSet<long> overlaps)
        {
            SphereCollider[] cols = Active();
            Vector3[] centers = new Vector3[cols.Length];
            float[] radii = new float[cols.Length];
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i].World(out centers[i], out radii[i]);
            }
            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < cols.Length; i++)
            {
                for (int j = i + 1; j < cols.Length; j++)
                {
                    // Neither object needs a Rigidbody here, unlike Unity, which sends trigger
                    // messages only when at least one of the two has one.
                    if ((!cols[i].isTrigger && !cols[j].isTrigger) || cols[i].gameObject == cols[j].gameObject)
                    {
                        continue;
                    }
                    float dx = centers[i].x - centers[j].x;
                    float dy = centers[i].y - centers[j].y;
                    float dz = centers[i].z - centers[j].z;
                    float r = radii[i] + radii[j];
                    if (dx * dx + dy * dy + dz * dz >= r * r)
                    {
                        continue;
                    }
                    int a = Math.Min(cols[i].GetInstanceID(), cols[j].GetInstanceID());
                    int b = Math.Max(cols[i].GetInstanceID(), cols[j].GetInstanceID());
                    long key = ((long)a << 32) | (uint)b;
                    now.Add(key);
                    if (!overlaps.Contains(key))
                    {
                        entered.Add(new KeyValuePair<Collider, Collider>(cols[i], cols[j]));
                    }
                }
            }
            overlaps.Clear();
            overlaps.UnionWith(now);
            foreach (KeyValuePair<Collider, Collider> pair in entered)
            {
                PlayerLoop.SendTrigger(pair.Key, pair.Value);
                PlayerLoop.SendTrigger(pair.Value, pair.Key);
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    // A sphere at center (local), its radius scaled by the largest of the lossy scale's axes.
    public class SphereCollider : Collider
    {
        public Vector3 center = new Vector3(0f, 0f, 0f);
        public float radius = 0.5f;

        internal void World(out Vector3 worldCenter, out float worldRadius)
        {
            worldCenter = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            worldRadius = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity = new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// Joins nothing and holds no state, unlike Unity's FixedJoint, which locks two bodies
    /// together.
    /// </summary>
    public class FixedJoint : Component
    {
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        // The engine's built-in layers keep their numbers; any other name gets the next free one from 8.
        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out int layer))
            {
                // An unknown name gets a new layer here, unlike Unity, which returns -1 for a
                // layer that is not defined in the project.
                layer = 8 + layers.Count - 5;
                if (layer > 31)
                {
                    return -1;
                }
                layers[layerName] = layer;
            }
            return layer;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }
}
