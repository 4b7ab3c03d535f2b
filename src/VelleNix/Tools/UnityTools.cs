/*
 * Adds a RectTransform extension that sets the inset from each edge. For example, SetWidget(10,
 * 20, 5, 0) leaves 10 on the left, 20 on the right, 5 at the top and 0 at the bottom.
 */
using UnityEngine;

namespace VelleNix.Tools
{
    public static class UnityTools
    {
        public static void SetWidget(this RectTransform rt, float left, float right, float top, float bottom)
        {
            rt.offsetMin = new Vector2(left, bottom);
            rt.offsetMax = new Vector2(-right, -top);
        }
    }
}
