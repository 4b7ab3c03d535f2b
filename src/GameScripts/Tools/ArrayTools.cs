/*
 * Extension helpers for arrays, lists and sequences: factories, integer ranges, shuffled copies,
 * random picks, an in-place insertion sort, duplicate filtering, searching and grouping by key.
 * The random helpers draw from UnityEngine.Random, so they share its global state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace GameScripts.Tools
{
    public static class ArrayTools
    {
        /// <summary>
        /// The returned function always gives back the same captured array, so changes made after
        /// one call show up in the next. The count overload allocates a fresh array on each call.
        /// </summary>
        public static Func<T[]> Create<T>(params T[] items)
        {
            return () => items;
        }

        public static Func<T[]> Create<T>(int count)
        {
            return () => new T[count];
        }

        /// <summary>
        /// Fills consecutive values from start: count 3, start 5 gives [5, 6, 7].
        /// </summary>
        public static int[] NewIntArray(int count, int start = 0)
        {
            var arr = new int[count];
            for (int i = 0; i < count; i++)
            {
                arr[i] = i + start;
            }
            return arr;
        }

        /// <summary>
        /// Shuffles a copy and leaves the source untouched. Count 0 returns the whole copy.
        /// Otherwise it returns the first count items, or all of them if count is larger.
        /// </summary>
        public static T[] Shuffle<T>(this T[] arr, int count = 0)
        {
            var newArr = new T[arr.Length];
            arr.CopyTo(newArr, 0);
            for (int i = 1; i < arr.Length; i++)
            {
                int r = UnityEngine.Random.Range(0, i + 1);
                GameTools.Swap(ref newArr[i], ref newArr[r]);
            }
            if (count == 0)
                return newArr;
            else
                return newArr.Take(count).ToArray();
        }

        public static List<T> Shuffle<T>(this List<T> arr, int count = 0)
        {
            var newArr = new T[arr.Count];
            arr.CopyTo(newArr, 0);
            for (int i = 1; i < arr.Count; i++)
            {
                int r = UnityEngine.Random.Range(0, i + 1);
                GameTools.Swap(ref newArr[i], ref newArr[r]);
            }
            if (count == 0)
                return newArr.ToList();
            else
                return newArr.Take(count).ToList();
        }

        public static T Random<T>(this T[] source)
        {
            if (source == null || source.Length == 0)
                return default(T);
            return source[UnityEngine.Random.Range(0, source.Length)];
        }

        public static T Random<T>(this List<T> source)
        {
            if (source == null || source.Count == 0)
                return default(T);
            return source[UnityEngine.Random.Range(0, source.Count)];
        }

        /// <summary>
        /// Reseeds the shared generator, so the same seed and list size give the same pick. Later
        /// UnityEngine.Random calls continue from that seed.
        /// </summary>
        public static T Random<T>(this List<T> source, int seed)
        {
            UnityEngine.Random.InitState(seed);
            return source[UnityEngine.Random.Range(0, source.Count)];
        }

        /// <summary>
        /// Sorts in place. A negative func result means the first argument goes first, and only
        /// strictly smaller items move, so equal items keep their order. With a - b, [3, 1, 2]
        /// becomes [1, 3, 2] and then [1, 2, 3].
        /// </summary>
        public static void Sort<T>(this T[] arr, Func<T, T, int> func)
        {
            InsertSort(arr, func);
        }

        static void InsertSort<T>(T[] arr, Func<T, T, int> func)
        {
            for (int i = 1; i < arr.Length; i++)
            {
                if (func(arr[i], arr[i - 1]) < 0)
                {
                    var tmp = arr[i];
                    arr[i] = arr[i - 1];
                    int k = i - 2;
                    while (k >= 0 && func(tmp, arr[k]) < 0)
                    {
                        arr[k + 1] = arr[k];
                        k--;
                    }
                    arr[k + 1] = tmp;
                }
            }
        }

        static void QuickSort<T>(T[] arr, int left, int right, Func<T, T, int> func)
        {
            if (left < right)
            {
                // Uses the middle element as pivot. i and j close in from both ends, exchanging
                // out-of-place pairs until they cross.
                T x = arr[(left + right) / 2];
                int i = left - 1, j = right + 1;
                while (true)
                {
                    while (func(arr[++i], x) < 0)
                    {
                    }
                    while (func(arr[--j], x) > 0)
                    {
                    }
                    if (i >= j)
                        break;
                    Swap(arr, i, j);
                }
                QuickSort(arr, left, i - 1, func);
                QuickSort(arr, j + 1, right, func);
            }
        }

        public static List<T> FilterSame<T>(this List<T> arr, Func<T, T, bool> isSameFunc)
        {
            // Keeps an item only when the first item judged the same sits at its own index. For
            // [a, b, a2] with a matching a2, the result is [a, b].
            return arr.Where((v, i) => arr.FindIndex(vv => isSameFunc(v, vv)) == i).ToList();
        }

        public static int FindIndex<T>(this T[] arr, Func<T, bool> func)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                if (func(arr[i]))
                    return i;
            }
            return -1;
        }

        public static void Swap<T>(this T[] arr, int i, int j)
        {
            var tmp = arr[i];
            arr[i] = arr[j];
            arr[j] = tmp;
        }

        public static T Find<T>(this IEnumerable<T> arr, Func<T, bool> func)
        {
            foreach (var item in arr)
            {
                if (func(item))
                    return item;
            }
            return default(T);
        }

        /// <summary>
        /// Groups items by the key func returns, and keeps input order within each group.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> SplitByInt<T, TK>(this IEnumerable<T> arr, Func<T, TK> func)
        {
            var rt = new Dictionary<TK, List<T>>();
            foreach (var item in arr)
            {
                var key = func(item);
                if (rt.ContainsKey(key) == false)
                {
                    var lst = new List<T>();
                    lst.Add(item);
                    rt.Add(key, lst);
                }
                else
                    rt[key].Add(item);
            }
            return rt.Values;
        }
    }
}
