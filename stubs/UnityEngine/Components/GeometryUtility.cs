// Part of the stand-in for the Unity engine: frustum planes of a camera and the box-in-frustum test, plain math.
using System;

namespace UnityEngine
{
    public static class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near and far planes, their normals pointing into the frustum.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 p = t.position, f = t.forward, r = t.right, u = t.up;
            var planes = new Plane[6];
            if (camera.orthographic)
            {
                float halfHeight = camera.orthographicSize, halfWidth = halfHeight * camera.aspect;
                planes[0] = new Plane(r, p - r * halfWidth);
                planes[1] = new Plane(-r, p + r * halfWidth);
                planes[2] = new Plane(u, p - u * halfHeight);
                planes[3] = new Plane(-u, p + u * halfHeight);
            }
            else
            {
                float tanV = MathF.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad), tanH = tanV * camera.aspect;
                planes[0] = new Plane(r + f * tanH, p);
                planes[1] = new Plane(-r + f * tanH, p);
                planes[2] = new Plane(u + f * tanV, p);
                planes[3] = new Plane(-u + f * tanV, p);
            }
            planes[4] = new Plane(f, p + f * camera.nearClipPlane);
            planes[5] = new Plane(-f, p + f * camera.farClipPlane);
            return planes;
        }

        /// <summary>False when the box lies wholly behind one of the planes.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            foreach (Plane plane in planes)
            {
                Vector3 n = plane.normal;
                var farthest = new Vector3(c.x + (n.x >= 0f ? e.x : -e.x), c.y + (n.y >= 0f ? e.y : -e.y), c.z + (n.z >= 0f ? e.z : -e.z));
                if (plane.GetDistanceToPoint(farthest) < 0f) return false;
            }
            return true;
        }
    }
}
