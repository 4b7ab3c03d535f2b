/*
 * Static helpers for UI hit tests, enum and attribute reflection, 2D segment intersection, copying
 * fields between objects by name, swapping, and short text formatting of numbers and repeated
 * symbols. The methods share no state and can be called in any order.
 */
using UnityEngine;

namespace GameScripts.Tools
{
    public static class GameTools
    {
        public static bool RectangleContainsScreenPoint(Vector2 screenPoint, RectTransform rectTransform)
        {
            return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, screenPoint);
        }

        public static int GetEnumCount<T>() where T : struct
        {
            return System.Enum.GetValues(typeof(T)).Length;
        }

        /// <summary>
        /// Returns null when the attribute is absent, so callers test the result instead of
        /// handling an exception.
        /// </summary>
        public static T GetCustomAttribute<T>(System.Type type) where T : System.Attribute
        {
            if (!System.Attribute.IsDefined(type, typeof(T)))
            {
                return null;
            }

            return System.Attribute.GetCustomAttribute(type, typeof(T)) as T;
        }

        /// <summary>
        /// Intersects the infinite lines through both segments using the determinant formula. It
        /// keeps the point only if the point lies within both segments' coordinate ranges. Parallel
        /// lines, coincident lines and segments that do not touch all return Vector2.zero, which
        /// looks the same as a real crossing at the origin.
        /// </summary>
        public static Vector2 GetSegmentsCross(Vector2 p11, Vector2 p12, Vector2 p21, Vector2 p22)
        {
            double x1 = p11.x;
            double y1 = p11.y;
            double x2 = p12.x;
            double y2 = p12.y;
            double x3 = p21.x;
            double y3 = p21.y;
            double x4 = p22.x;
            double y4 = p22.y;

            Debug.Log((x1 - x2) * (x3 * y4 - x4 * y3) - (x3 - x4) * (x1 * y2 - x2 * y1));
            Debug.Log((y1 - y2) * (x3 * y4 - x4 * y3) - (x1 * y2 - x2 * y1) * (y3 - y4));
            Debug.Log((y1 - y2) * (x3 - x4) - (x1 - x2) * (y3 - y4));

            // This is an exact-zero test of the same denominator with the signs arranged
            // differently. The Approximately check below also catches near-parallel lines at float
            // precision.
            if ((y2 - y1) * (x3 - x4) - (x2 - x1) * (y3 - y4) == 0)
            {
                return Vector2.zero;
            }

            double denominator = ((x3 - x4) * (y1 - y2) - (x1 - x2) * (y3 - y4));

            if (Mathf.Approximately((float)denominator, 0))
            {
                return Vector2.zero;
            }

            double cross_x = ((x1 - x2) * (x3 * y4 - x4 * y3) - (x3 - x4) * (x1 * y2 - x2 * y1)) /
                             denominator;
            double cross_y = ((y1 - y2) * (x3 * y4 - x4 * y3) - (x1 * y2 - x2 * y1) * (y3 - y4)) /
                             denominator;
            // Each product is at most 0 only when the crossing lies between the two endpoint
            // coordinates. For example, (0,0)-(2,2) and (0,2)-(2,0) give denominator 8 and both
            // numerators 8, so the crossing is (1,1), which passes all four tests.
            if ((cross_x - x1) * (cross_x - x2) <= 0 && (cross_x - x3) * (cross_x - x4) <= 0 &&
                (cross_y - y1) * (cross_y - y2) <= 0 && (cross_y - y3) * (cross_y - y4) <= 0)
            {
                return new Vector2((float)cross_x, (float)cross_y);
            }

            return Vector2.zero;
        }

        /// <summary>
        /// Copies each public field of s to the field with the same name in d, skipping any names
        /// in excepts. d is boxed so that reflection can write into value types as well, and the
        /// result is unboxed back into the ref. If the destination type lacks a field of that name,
        /// GetField returns null and the SetValue call throws.
        /// </summary>
        public static void CopyFields<SRC, DEST>(ref SRC s, ref DEST d, string[] excepts = null)
        {
            var sType = s.GetType();
            var dType = d.GetType();
            object boxedDest = d;
            //这里的src.GetType()返回的是保存的值的类型
            var fields = sType.GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                if (excepts != null && System.Array.Exists(excepts, e => e == fields[i].Name))
                    continue;
                var val = fields[i].GetValue(s);
                dType.GetField(fields[i].Name).SetValue(boxedDest, val);
            }
            d = (DEST)boxedDest;
        }

        public static void Swap<T>(ref T t1, ref T t2)
        {
            T t = t2;
            t2 = t1;
            t1 = t;
        }

        /// <summary>
        /// Abbreviates large counts to two decimals. For example, 123456 becomes 123.46k and
        /// 20000000 becomes 20.00m. Values up to 100000, including negatives, are printed in full.
        /// </summary>
        public static string FormatNumber(int num)
        {
            if (num > 1000000000)
            {
                return (num / 1000000000f).ToString("#0.00b");
            }

            if (num > 10000000)
            {
                return (num / 1000000f).ToString("#0.00m");
            }

            if (num > 100000)
            {
                return (num / 1000f).ToString("#0.00k");
            }

            return num.ToString();
        }

        /// <summary>
        /// Repeats symbol count times. A zero or negative count gives an empty string, and Max
        /// keeps the builder capacity from going negative.
        /// </summary>
        public static string FormatSymbol(string symbol, int count)
        {
            var sb = new System.Text.StringBuilder(System.Math.Max(count, 0));

            for (int i = 0; i < count; i++)
            {
                sb.Append(symbol);
            }

            return sb.ToString();
        }
    }
}
