// Stand-in for the Unity engine (plain physics): rays against boxes and spheres, rigidbodies moved each frame, and
// OnTriggerEnter / OnCollisionEnter sent when a pair begins to touch. No collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        const float Tolerance = 0.01f;
        const int IgnoreRaycastLayer = 2;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<GameObject> Active => GameObject.SceneObjects.Where(g => g.activeInHierarchy);
        static List<Collider> LiveColliders() => Active.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();

        /// <summary>The nearest enabled collider of an active object on the ray; a collider the ray starts inside is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            bool found = false;
            foreach (var c in LiveColliders())
            {
                if (c.gameObject.layer == IgnoreRaycastLayer || !RayHit(c, origin, d, out float t)) continue;
                if (t > maxDistance || (found && t >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { collider = c, distance = t };
                found = true;
            }
            return found;
        }

        static bool RayHit(Collider c, Vector3 o, Vector3 d, out float t)
        {
            t = 0;
            if (c is SphereCollider s)
            {
                Vector3 oc = o - s.WorldCenter;
                float r = s.WorldRadius, b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r, disc = b * b - cc;
                return !(cc <= 0 || disc < 0 || (t = -b - Mathf.Sqrt(disc)) < 0);
            }
            if (!(c is BoxCollider box)) return false;
            Quaternion qi = Quaternion.Inverse(box.transform.rotation);
            Vector3 lo = qi * (o - box.WorldCenter), ld = qi * d, h = box.HalfExtents;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ld[i]) < 1e-9f) { if (Mathf.Abs(lo[i]) > h[i]) return false; continue; }
                float t1 = (-h[i] - lo[i]) / ld[i], t2 = (h[i] - lo[i]) / ld[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) tmin = t1;
                tmax = Mathf.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0) return false;
            t = tmin;
            return true;
        }

        /// <summary>As in the engine, nothing happens while time stands still. Moves the non-kinematic rigidbodies, then sends the enter messages of the pairs that begin to touch.</summary>
        internal static void Simulate(float dt)
        {
            if (dt <= 0) return;
            foreach (var rb in Active.SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
            {
                if (!rb.isKinematic)
                {
                    rb.velocity += (rb.acceleration + (rb.useGravity ? gravity : Vector3.zero)) * dt;
                    if (rb.velocity.sqrMagnitude > 0) rb.transform.position += rb.velocity * dt;
                }
                rb.acceleration = Vector3.zero;
            }
            var colliders = LiveColliders();
            var now = new HashSet<(Collider, Collider)>();
            var begun = new List<(Collider a, Collider b, bool trigger, Vector3 p, Vector3 n)>();
            foreach (var a in colliders)
            {
                Rigidbody ra = a.attachedRigidbody;
                if (ra == null) continue;
                foreach (var b in colliders)
                {
                    Rigidbody rb = b.attachedRigidbody;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (rb == ra || Has(now, a, b) || (!trigger && ra.isKinematic && (rb == null || rb.isKinematic))) continue;
                    if (!Touch(a, b, out Vector3 p, out Vector3 n)) continue;
                    now.Add((a, b));
                    if (!Has(touching, a, b)) begun.Add((a, b, trigger, p, n));
                }
            }
            touching = now;
            // Only the enter messages are sent. Unity also sends OnTriggerStay, OnTriggerExit,
            // OnCollisionStay and OnCollisionExit, which never reach scripts here.
            foreach (var (a, b, trigger, p, n) in begun)
            {
                if (trigger) { a.gameObject.SendToScripts("OnTriggerEnter", b); b.gameObject.SendToScripts("OnTriggerEnter", a); continue; }
                a.gameObject.SendToScripts("OnCollisionEnter", new Collision { collider = b, contacts = new[] { new ContactPoint { point = p, normal = n } } });
                b.gameObject.SendToScripts("OnCollisionEnter", new Collision { collider = a, contacts = new[] { new ContactPoint { point = p, normal = -n } } });
            }
        }

        static bool Has(HashSet<(Collider, Collider)> set, Collider a, Collider b) => set.Contains((a, b)) || set.Contains((b, a));

        static Vector3 Axis(int i, float v) => new Vector3(i == 0 ? v : 0, i == 1 ? v : 0, i == 2 ? v : 0);

        /// <summary>Whether a and b touch; p is the contact point, n the normal pointing away from b.</summary>
        static bool Touch(Collider a, Collider b, out Vector3 p, out Vector3 n)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
            {
                Vector3 d = sa.WorldCenter - sb.WorldCenter;
                n = d.sqrMagnitude > 1e-12f ? d.normalized : Vector3.up;
                p = sb.WorldCenter + n * sb.WorldRadius;
                return d.magnitude <= sa.WorldRadius + sb.WorldRadius + Tolerance;
            }
            if (a is SphereCollider s1 && b is BoxCollider b1) return SphereBox(s1, b1, out p, out n);
            if (a is BoxCollider b2 && b is SphereCollider s2)
            {
                bool hit = SphereBox(s2, b2, out p, out n);
                n = -n;
                return hit;
            }
            p = n = Vector3.zero;
            return a is BoxCollider ba && b is BoxCollider bb && BoxBox(ba, bb, out p, out n);
        }

        static bool SphereBox(SphereCollider s, BoxCollider box, out Vector3 p, out Vector3 n)
        {
            Quaternion q = box.transform.rotation;
            Vector3 bc = box.WorldCenter, h = box.HalfExtents, l = Quaternion.Inverse(q) * (s.WorldCenter - bc);
            Vector3 cl = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
            Vector3 nl = l - cl;
            bool inside = nl.sqrMagnitude <= 1e-12f;
            if (inside)
            {
                int i = 0;
                for (int k = 1; k < 3; k++) if (h[k] - Mathf.Abs(l[k]) < h[i] - Mathf.Abs(l[i])) i = k;
                float sign = l[i] < 0 ? -1 : 1;
                nl = Axis(i, sign);
                cl += Axis(i, sign * h[i] - l[i]);
            }
            p = bc + q * cl;
            n = q * nl.normalized;
            return inside || nl.magnitude <= s.WorldRadius + Tolerance;
        }

        static bool BoxBox(BoxCollider a, BoxCollider b, out Vector3 p, out Vector3 n)
        {
            // Rotated boxes are compared through the world axis-aligned boxes around them, so two
            // rotated boxes can count as touching here where Unity's exact oriented-box test finds
            // a gap.
            Vector3 ca = a.WorldCenter, cb = b.WorldCenter, ea = Extents(a), eb = Extents(b);
            int k = 0;
            float best = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float overlap = ea[i] + eb[i] - Mathf.Abs(ca[i] - cb[i]);
                if (overlap < best) { best = overlap; k = i; }
            }
            float sign = ca[k] < cb[k] ? -1 : 1;
            n = Axis(k, sign);
            Vector3 lo = Max(ca - ea, cb - eb), hi = Min(ca + ea, cb + eb);
            p = (lo + hi) * 0.5f;
            p += Axis(k, cb[k] + sign * eb[k] - p[k]);
            return best >= -Tolerance;
        }

        /// <summary>Half size of the world axis-aligned box around an oriented box.</summary>
        static Vector3 Extents(BoxCollider box)
        {
            Quaternion q = box.transform.rotation;
            Vector3 h = box.HalfExtents, e = Vector3.zero;
            for (int i = 0; i < 3; i++) { Vector3 v = q * Axis(i, h[i]); e += new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
            return e;
        }

        static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z));
        static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z));
    }
}
