// Stand-in for the Unity engine: RectTransformUtility, for axis-aligned cameras and rects.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>Without a camera the world point is already a screen point (overlay canvas).</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        /// <summary>The screen point on the rect's plane, in the rect's local space.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? new Vector3(screenPoint.x, screenPoint.y, 0f) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            localPoint = rect.InverseTransformPoint(new Vector3(world.x, world.y, rect.position.z));
            return true;
        }
    }
}
