// Stand-in for the Unity engine's orthographic camera and the 2D physics point tests.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        // The viewport, normalized to the screen
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
        public float aspect { get { return pixelRect.width / pixelRect.height; } }

        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Rect r = pixelRect;
            float unit = 2 * orthographicSize / r.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - r.center.x) * unit, c.y + (p.y - r.center.y) * unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Rect r = pixelRect;
            float unit = 2 * orthographicSize / r.height;
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unit + r.center.x, (p.y - c.y) / unit + r.center.y, p.z - c.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal virtual bool Contains(Vector2 p) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override bool Contains(Vector2 p)
        {
            Vector3 s = transform.lossyScale;
            Vector2 c = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            return Math.Abs(p.x - c.x) <= Math.Abs(size.x * s.x) / 2 && Math.Abs(p.y - c.y) <= Math.Abs(size.y * s.y) / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        // The enabled box under the point on an active object, nearest to the camera first.
        internal static Collider2D HitAt(Vector2 p, int layerMask)
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Contains(p))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity); }
        /// <summary>
        /// Only the collider under the origin point is found, so direction and distance have no
        /// effect and point is always the origin, unlike Unity, which casts along the direction up
        /// to the distance and reports the first collider on that path.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = DefaultRaycastLayers)
        {
            return new RaycastHit2D { collider = HitAt(origin, layerMask), point = origin };
        }
    }
}
