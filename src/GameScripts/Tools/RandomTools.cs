/*
 * Random helpers built on UnityEngine.Random: coin flips, percent and per-mille chances, points in
 * a rectangle or collider box, weighted picks from arrays, random enum values, and an ascending
 * random subset of indices. All the weighted pickers work the same way: sum the weights, draw an
 * integer in [0, sum), then walk a running total until it exceeds the draw.
 */
using UnityEngine;

namespace GameScripts.Tools
{
    /// <summary>
    /// Carries only a weight, so an array of these can drive the index-returning weighted pick.
    /// </summary>
    public readonly struct WeightClass: IWeightable
    {
        public int Weight { get; }

        public WeightClass(int weight)
        {
            Weight = weight;
        }
    }
    public static class RandomTools
    {
        public static int RandomDir()
        { 
            // RandomBool is a fair 50/50 flip, so -1 and 1 are equally likely.
            if (!RandomBool())
                return -1;
            else
                return 1;
        }

        /// <summary>
        /// value is a percentage. Random.Range(0,100) yields 0 to 99, so 30 succeeds for 30 of the
        /// 100 outcomes, 0 never succeeds, and 100 or more always succeeds.
        /// </summary>
        public static bool RandomBool(int value)
        {
            return Random.Range(0, 100) < value;
        }

        public static bool RandomThousandBool(int value)
        {
            return Random.Range(0, 1000) < value;
        }

        public static Vector2 RandomPoint(Vector2 from, Vector2 to)
        {
            return new Vector2(Random.Range(from.x, to.x), Random.Range(from.y, to.y));
        }

        /// <summary>
        /// Only the collider's offset and size are used, so the point is in the collider's local
        /// space and the object's transform is ignored.
        /// </summary>
        public static Vector2 RandomPoint(BoxCollider2D area)
        {
            var offset = area.offset;
            var size = area.size;
            return new Vector2(Random.Range(offset.x - size.x / 2, offset.x + size.x / 2), Random.Range(offset.y - size.y / 2, offset.y + size.y / 2));
        }

        public static T RandomByWeight<T>(this T[] arr) where T : IWeightable
        {
            if (arr.Length <= 0)
                return default;

            int sum = 0;
            foreach (var t in arr)
            {
                sum += t.Weight;
            }

            // With weights 1 and 3 the sum is 4: a draw of 0 picks the first element and a draw of
            // 1 to 3 picks the second. A zero-weight element is never chosen. If every weight is
            // 0, Random.Range returns 0, nothing exceeds it, and default is returned.
            int random = Random.Range(0, sum);

            int s = 0;
            for (int i = 0; i < arr.Length; i++)
            {
                s += arr[i].Weight;
                if (s > random)
                {
                    return arr[i];
                }
            }

            return default;
        }

        public static int RandomByIndexWeight<T>(this T[] arr) where T : IWeightable
        {
            if (arr.Length <= 0)
                return -1;

            int sum = 0;
            foreach (var t in arr)
            {
                sum += t.Weight;
            }

            // Same walk as RandomByWeight, but it returns the position, or -1 for an empty or
            // all-zero array.
            int random = Random.Range(0, sum);

            int s = 0;
            for (int i = 0; i < arr.Length; i++)
            {
                s += arr[i].Weight;
                if (s > random)
                {
                    return i;
                }
            }

            return -1;
        }

        public static int RandomIndexByWeight(this int[] arr)
        {
            if (arr.Length <= 0)
                return -1;

            int sum = 0;
            foreach (var t in arr)
            {
                sum += t;
            }

            // Same scheme over plain int weights: weights 2, 0, 5 give sum 7, where draws 0 to 1
            // return index 0 and draws 2 to 6 return index 2.
            int random = Random.Range(0, sum);

            int s = 0;
            for (int i = 0; i < arr.Length; i++)
            {
                s += arr[i];
                if (s > random)
                {
                    return i;
                }
            }

            return -1;
        }

        public static bool RandomBool()
        {
            return Random.Range(0, 2) == 0 ? true : false;
        }

        public static T RandomEnum<T>() where T : System.Enum
        {
            var values = System.Enum.GetValues(typeof(T));
            return (T)values.GetValue(Random.Range(0, values.Length));
        }

        /// <summary>
        /// Selection sampling. Index i is taken with probability (still needed) / (still left), so
        /// the chosen indices come out in ascending order. For example, with total 5 and count 2,
        /// index 0 is taken with chance 2/5. If count exceeds total, the unfilled slots stay 0.
        /// </summary>
        public static int[] RandomNumbers(int total, int count)
        {
            int[] arr = new int[count];
            int done = 0;

            for (int i = 0; i < total; i++)
            {
                if (done == count)
                {
                    break;
                }

                if (Random.value < (float)(count - done) / (total - i))
                {
                    arr[done] = i;
                    done++;
                }
            }

            return arr;
        }

    }
}
