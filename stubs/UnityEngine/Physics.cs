// Stand-in for Unity's physics: not Unity itself. Colliders are axis-aligned boxes (rotation and scale left
// out); an object with a Rigidbody is pushed out of solid boxes and gets trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    /// <summary>
    /// Only marks an object for push-out and trigger messages in Physics.Step; unlike Unity's
    /// Rigidbody it has no mass, velocity or gravity, so nothing falls or is moved by forces.
    /// </summary>
    public class Rigidbody : Component { }

    public class Collider : Component
    {
        public bool isTrigger;

        internal bool active { get { return gameObject.activeInHierarchy; } }
        internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override void Bounds(out Vector3 min, out Vector3 max) {
            Vector3 c = transform.position + center;
            min = c - size / 2;
            max = c + size / 2;
        }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // The nearest active collider within maxDistance, triggers included; one that holds the origin is passed over.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            foreach (var c in Engine.colliders) {
                if (!c.active) continue;
                c.Bounds(out var min, out var max);
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++) {
                    if (Math.Abs(d[i]) < 1e-6f) {
                        if (origin[i] < min[i] || origin[i] > max[i]) near = float.MaxValue;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far || near <= 0) continue;
                if (hitInfo.collider == null || near < hitInfo.distance) hitInfo = new RaycastHit { collider = c, distance = near };
            }
            return hitInfo.collider != null;
        }

        // After FixedUpdate: push-out along the shorter way in x or z, then trigger enter and exit messages.
        internal static void Step() {
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in Engine.colliders.ToArray()) {
                if (!a.active || a.GetComponent<Rigidbody>() == null) continue;
                foreach (var b in Engine.colliders) {
                    if (b.gameObject == a.gameObject || !b.active || !Overlap(a, b)) continue;
                    if (a.isTrigger || b.isTrigger) now.Add((a, b));
                    else PushOut(a, b);
                }
            }
            foreach (var p in now.Where(p => !touching.Contains(p)).ToArray()) Send(p, "OnTriggerEnter");
            foreach (var p in touching.Where(p => !now.Contains(p)).ToArray()) Send(p, "OnTriggerExit");
            touching = now;
        }

        static void Send((Collider, Collider) p, string message) {
            if (p.Item1.active) p.Item1.gameObject.SendMessage(message, p.Item2);
            if (p.Item2.active) p.Item2.gameObject.SendMessage(message, p.Item1);
        }

        static bool Overlap(Collider a, Collider b) {
            a.Bounds(out var aMin, out var aMax);
            b.Bounds(out var bMin, out var bMax);
            for (int i = 0; i < 3; i++) if (aMin[i] >= bMax[i] - 1e-4f || bMin[i] >= aMax[i] - 1e-4f) return false;
            return true;
        }

        static void PushOut(Collider a, Collider b) {
            a.Bounds(out var aMin, out var aMax);
            b.Bounds(out var bMin, out var bMax);
            float left = aMax.x - bMin.x, right = bMax.x - aMin.x, back = aMax.z - bMin.z, front = bMax.z - aMin.z;
            if (Math.Min(left, right) < Math.Min(back, front)) a.transform.position += new Vector3(left < right ? -left : right, 0, 0);
            else a.transform.position += new Vector3(0, 0, back < front ? -back : front);
        }
    }
}
