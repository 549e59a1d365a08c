// Engine stand-in (Unity): Physics.Raycast against sphere colliders, layers, colliders, collisions and Rigidbody.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        // Each active collider on a layer of the mask is a sphere of its radius around its position; the nearest hit wins.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float length = (float)Math.Sqrt(Dot(direction, direction));
            if (length == 0)
            {
                return false;
            }
            var d = new Vector3(direction.x / length, direction.y / length, direction.z / length);
            float best = float.MaxValue;
            foreach (var go in World.objects.ToArray())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (var c in go.components)
                {
                    if (!(c is Collider collider) || c.destroyed)
                    {
                        continue;
                    }
                    var m = origin - collider.transform.position;
                    float b = Dot(m, d), inside = Dot(m, m) - collider.radius * collider.radius;
                    float disc = b * b - inside;
                    if (inside <= 0 || b > 0 || disc < 0)
                    {
                        continue; // starts inside, points away, or misses
                    }
                    float distance = -b - (float)Math.Sqrt(disc);
                    if (distance <= maxDistance && distance < best)
                    {
                        best = distance;
                        hitInfo = new RaycastHit(collider);
                    }
                }
            }
            return best != float.MaxValue;
        }

        static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }
    }

    public struct RaycastHit
    {
        internal RaycastHit(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Only these four layer names are known in this stub, whereas Unity takes the layer names
        /// from the project's layer settings.
        /// </summary>
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "UI", 5 }, { "Traffic", 8 }, { "Player", 9 }
        };

        // An unknown name contributes 0.
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var layerName in layerNames)
            {
                if (layers.TryGetValue(layerName, out var layer))
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    public class Collider : Component
    {
        /// <summary>
        /// Every Collider here carries this radius, and Raycast treats it as a sphere; Unity's
        /// Collider base has no radius, and each collider shape keeps its own size.
        /// </summary>
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision
    {
        internal Collision(GameObject other, Vector3 point)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint(point) };
        }

        public GameObject gameObject { get; }

        public ContactPoint[] contacts { get; }
    }

    public struct ContactPoint
    {
        internal ContactPoint(Vector3 point)
        {
            this.point = point;
        }

        public Vector3 point { get; }
    }

    /// <summary>
    /// This class is empty: it has no mass, velocity or simulation, unlike Unity's Rigidbody.
    /// </summary>
    public class Rigidbody : Component
    {
    }
}
