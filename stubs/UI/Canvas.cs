// Stand-in for Unity's Canvas, RenderMode and RectTransformUtility (no rotation: a point test through position and scale).
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        // Without a camera the screen point is taken as a world point (screen-space overlay)
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var world = cam == null ? new Vector3(screenPoint.x, screenPoint.y, 0) : cam.ScreenToWorldPoint(screenPoint);
            var local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, null, out var local);
            return rect.rect.Contains(local);
        }
    }
}
