/*
 * Holds Unity's mouse-wheel input axis name as a shared string constant.
 */
using VelleNix.LORVAREL.Components;

namespace VelleNix.LORVAREL
{
    public static class UnityString
    {
        public const string MouseScrollWheel = "Mouse ScrollWheel";
    }
}
