// Stand-in for the Unity engine's physics (box colliders, character controller, raycasts, triggers), written for these scripts.
// Every collider is an axis-aligned world box; touching is not overlapping.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal abstract (Vector3 min, Vector3 max) Box { get; }

        internal static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
        {
            for (int i = 0; i < 3; i++)
            {
                if (a.min[i] >= b.max[i] || a.max[i] <= b.min[i]) return false;
            }
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override (Vector3 min, Vector3 max) Box
        {
            get
            {
                var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 max = -min;
                for (int corner = 0; corner < 8; corner++)
                {
                    var sign = new Vector3((corner & 1) == 0 ? -0.5f : 0.5f, (corner & 2) == 0 ? -0.5f : 0.5f, (corner & 4) == 0 ? -0.5f : 0.5f);
                    Vector3 p = transform.TransformPoint(center + Vector3.Scale(size, sign));
                    for (int i = 0; i < 3; i++)
                    {
                        min[i] = Mathf.Min(min[i], p[i]);
                        max[i] = Mathf.Max(max[i], p[i]);
                    }
                }
                return (min, max);
            }
        }
    }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public float radius = 0.5f;
        public Vector3 center;

        internal override (Vector3 min, Vector3 max) Box
        {
            get
            {
                // The controller is an axis-aligned box that ignores rotation, with a half-height
                // of at least the scaled radius. The engine uses an upright capsule.
                Vector3 scale = transform.lossyScale, middle = transform.TransformPoint(center);
                float r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.z));
                var extents = new Vector3(r, Mathf.Max(height * Mathf.Abs(scale.y) / 2f, r), r);
                return (middle - extents, middle + extents);
            }
        }

        /// <summary>
        /// First pushes the controller out of any solid collider it overlaps (after growing, say), along the shortest
        /// way; then moves axis by axis, and an axis whose step would overlap another solid collider is not taken.
        /// </summary>
        public void Move(Vector3 motion)
        {
            // Here Move returns nothing and has no skin width, step offset or slope limit. A
            // blocked axis is dropped whole instead of moving up to contact. The engine's Move
            // slides along what it hits and returns CollisionFlags.
            if (!enabled) return;
            foreach (Collider c in Physics.Colliders().Where(c => c.gameObject != gameObject && !c.isTrigger).ToList())
            {
                var (min, max) = Box;
                var (otherMin, otherMax) = c.Box;
                if (!Overlap((min, max), (otherMin, otherMax))) continue;
                Vector3 push = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    float up = otherMax[i] - min[i], down = otherMin[i] - max[i];
                    float shortest = up < -down ? up : down;
                    if (push == Vector3.zero || Mathf.Abs(shortest) < push.magnitude) { push = Vector3.zero; push[i] = shortest; }
                }
                transform.position += push;
            }
            for (int i = 0; i < 3; i++)
            {
                if (motion[i] == 0f) continue;
                Vector3 step = Vector3.zero;
                step[i] = motion[i];
                var (min, max) = Box;
                if (!Physics.Colliders().Any(c => c.gameObject != gameObject && !c.isTrigger && Overlap((min + step, max + step), c.Box)))
                {
                    transform.position += step;
                }
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static readonly Dictionary<CharacterController, HashSet<Collider>> Touching = new Dictionary<CharacterController, HashSet<Collider>>();

        internal static IEnumerable<Collider> Colliders() =>
            Host.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled);

        /// <summary>The nearest enabled collider in the mask that the ray enters within maxDistance, triggers included.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                var (min, max) = c.Box;
                float near = float.MinValue, far = float.MaxValue;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(d[i]) < 1e-7f)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) far = float.MinValue;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far || near < 0f || near > maxDistance || (hit.collider != null && near >= hit.distance)) continue;
                hit = new RaycastHit { collider = c, distance = near, point = origin + d * near };
            }
            return hit.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
            Colliders().Any(c =>
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) return false;
                var (min, max) = c.Box;
                var closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                return (closest - position).sqrMagnitude < radius * radius;
            });

        /// <summary>Sends OnTriggerEnter/OnTriggerExit to both objects when a controller starts or stops overlapping a trigger.</summary>
        internal static void UpdateTriggers()
        {
            // Only controller-against-trigger pairs are checked, once a frame after LateUpdate,
            // and OnTriggerStay is never sent. The engine reports trigger contacts, OnTriggerStay
            // included, during its physics step before Update.
            foreach (CharacterController gone in Touching.Keys.Where(k => k == null).ToList()) Touching.Remove(gone);
            List<Collider> colliders = Colliders().ToList();
            foreach (CharacterController controller in colliders.OfType<CharacterController>())
            {
                HashSet<Collider> now = colliders.Where(c => c.isTrigger && c.gameObject != controller.gameObject && Collider.Overlap(controller.Box, c.Box)).ToHashSet();
                HashSet<Collider> before = Touching.TryGetValue(controller, out var set) ? set : new HashSet<Collider>();
                Touching[controller] = now;
                foreach (Collider trigger in now.Except(before)) Notify("OnTriggerEnter", controller, trigger);
                foreach (Collider trigger in before.Except(now).Where(t => t != null)) Notify("OnTriggerExit", controller, trigger);
            }
        }

        static void Notify(string message, Collider controller, Collider trigger)
        {
            trigger.gameObject.SendMessage(message, controller);
            if (controller) controller.gameObject.SendMessage(message, trigger);
        }
    }
}
