// Stands in for the Unity engine: rigidbodies, box colliders, cameras and renderers. The engine
// loop tests the colliders' boxes for overlaps each frame; Physics.Raycast tests the same boxes.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>The world box around the eight corners of the local box.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    Vector3 p = transform.TransformPoint(corner);
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest box of a collider on the mask's layers that the ray enters within the
        /// distance; a box that the ray starts inside is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            Vector3 d = direction.normalized;
            foreach (Collider c in Engine.ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                // The ray is tested against the collider's world axis-aligned bounds, so a rotated
                // BoxCollider is hit anywhere inside the box around its corners, unlike Unity,
                // which tests the rotated box itself.
                Bounds b = c.bounds;
                float near = float.NegativeInfinity;
                float far = float.PositiveInfinity;
                float[] o = { origin.x, origin.y, origin.z };
                float[] dir = { d.x, d.y, d.z };
                float[] min = { b.min.x, b.min.y, b.min.z };
                float[] max = { b.max.x, b.max.y, b.max.z };
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-8f)
                    {
                        if (o[i] < min[i] || o[i] > max[i])
                        {
                            far = float.NegativeInfinity;
                        }
                        continue;
                    }
                    float t1 = (min[i] - o[i]) / dir[i];
                    float t2 = (max[i] - o[i]) / dir[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near > 0 && near <= maxDistance && (!hit || near < hitInfo.distance))
                {
                    hit = true;
                    hitInfo = new RaycastHit { collider = c, distance = near };
                }
            }
            return hit;
        }
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000f;
    }

    [Serializable]
    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }
}
