// Stand-in of the Unity engine: the camera, rays and box colliders.
using System;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Ray
    {
        internal Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        internal float distance;
    }

    public class Collider : Component
    {
    }

    /// <summary>A unit box about its object's origin, in the object's local space.</summary>
    public class BoxCollider : Collider
    {
    }

    /// <summary>Looks along its forward (z) axis at a fixed 800 x 600 screen with a 60 degree vertical field of view.</summary>
    public class Camera : Behaviour
    {
        const float width = 800, height = 600;
        static readonly float tanHalf = MathF.Tan(30 * Mathf.Deg2Rad);

        public static Camera main => Host.Live().Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Ray ScreenPointToRay(Vector3 point)
        {
            var direction = new Vector3((point.x / width * 2 - 1) * tanHalf * width / height, (point.y / height * 2 - 1) * tanHalf, 1);
            return new Ray(transform.position, transform.rotation * direction);
        }

        /// <summary>Screen x and y in pixels, and z the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (point - transform.position);
            return new Vector3((p.x / (p.z * tanHalf * width / height) + 1) / 2 * width, (p.y / (p.z * tanHalf) + 1) / 2 * height, p.z);
        }
    }

    public static class Physics
    {
        /// <summary>The nearest box collider of an active object along the ray; a ray that starts inside a box does not hit it.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (BoxCollider box in Host.Live().Select(o => o.GetComponent<BoxCollider>()).Where(b => b != null))
            {
                N.Matrix4x4.Invert(box.transform.World, out N.Matrix4x4 toLocal);
                N.Vector3 origin = N.Vector3.Transform(ray.origin, toLocal), direction = N.Vector3.TransformNormal(ray.direction, toLocal);
                float near = float.MinValue, far = float.MaxValue;
                for (int axis = 0; axis < 3; axis++)
                {
                    float t1 = (-0.5f - origin[axis]) / direction[axis], t2 = (0.5f - origin[axis]) / direction[axis];
                    if (float.IsNaN(t1) || float.IsNaN(t2)) { near = float.MaxValue; break; }
                    near = MathF.Max(near, MathF.Min(t1, t2));
                    far = MathF.Min(far, MathF.Max(t1, t2));
                }
                if (near <= far && near >= 0 && near <= maxDistance && near < hit.distance)
                    hit = new RaycastHit { collider = box, distance = near };
            }
            return hit.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(new Ray(origin, direction), out _, maxDistance);
    }
}
