// A plain stand-in for Unity's physics, not the engine: axis-aligned boxes (rotation is not
// applied to them), raycasts against them, and a CharacterController that stands on their tops.
using System;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Behaviour
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }
        public Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = new Vector3(1, 1, 1);
        /// <summary>
        /// Scale is not applied to size here, while Unity's collider bounds follow the transform's
        /// lossy scale.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + center, size);
    }

    public class CharacterController : Collider
    {
        public float height = 2f, radius = 0.5f, slopeLimit = 45f;
        public Vector3 center;
        public bool isGrounded { get; private set; }
        public override Bounds bounds => new Bounds(transform.position + center, new Vector3(2 * radius, height, 2 * radius));

        // Moves by motion; going down, it stops on the top of the highest non-trigger box under it.
        public void Move(Vector3 motion)
        {
            // Only the downward landing is handled here, so sideways motion passes through boxes
            // and slopeLimit is never read, unlike Unity's CharacterController, which is stopped
            // by colliders in every direction.
            Vector3 p = transform.position + motion;
            float bottom = bounds.min.y, feet = transform.position.y - bottom;
            isGrounded = false;
            if (motion.y <= 0)
                foreach (var b in Engine.Active<Collider>().Where(c => !c.isTrigger && !ReferenceEquals(c, this)).Select(c => c.bounds))
                    if (p.x >= b.min.x && p.x <= b.max.x && p.z >= b.min.z && p.z <= b.max.z
                        && b.max.y <= bottom + 0.01f && p.y - feet <= b.max.y)
                    {
                        p.y = b.max.y + feet;
                        isGrounded = true;
                    }
            transform.position = p;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
    }

    public static class LayerMask
    {
        // The project's layer names; user layers (8 and up) are set by the host.
        public static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        /// <summary>
        /// A name not in layerNames gives layer -1 and so sets bit 31 here, while Unity's GetMask
        /// skips unknown names.
        /// </summary>
        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
        public static int NameToLayer(string layerName) => Array.IndexOf(layerNames, layerName);
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        // Nearest hit among enabled colliders in the mask; a box that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
            foreach (var c in Engine.Active<Collider>().Where(c => (1 << c.gameObject.layer & layerMask) != 0))
            {
                Bounds b = c.bounds;
                if (b.Contains(origin)) continue;
                float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
                float near = 0, far = maxDistance;
                int axis = -1;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (dir[i] == 0) { if (o[i] < lo[i] || o[i] > hi[i]) near = float.PositiveInfinity; continue; }
                    float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
                    if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); axis = i; }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (axis < 0 || near > far || hitInfo.collider is not null && near >= hitInfo.distance) continue;
                float[] n = new float[3];
                n[axis] = -Math.Sign(dir[axis]);
                hitInfo = new RaycastHit { collider = c, point = origin + d * near, normal = new Vector3(n[0], n[1], n[2]), distance = near };
            }
            return hitInfo.collider is not null;
        }
    }
}
