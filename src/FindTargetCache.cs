/*
 * Turns the spreadsheet rows kept in dataList into per-chapter lookup tables for positions,
 * parents, offsets and the rows themselves. Each builder walks dataList in order and appends one
 * entry per row under that row's chapterId, so the k-th entry of a chapter is the same row in all
 * four dictionaries. The pos and offect cells are parsed from the text format "a#b&c#d", where '&'
 * separates vectors and '#' separates components. Rows whose chapter is not 1 to 10 are left out
 * of every dictionary, and each call builds a fresh dictionary.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class FindTargetCache : ScriptableObject
{
    /// <summary>
    /// Rows as filled from the spreadsheet; their order sets the order of entries under each
    /// chapter key in every dictionary built below.
    /// </summary>
    public List<TargetItem> dataList = new List<TargetItem>();
    /// <summary>
    /// Builds chapterId -&gt; one List&lt;float[]&gt; per row, each float[] being one '#'-separated
    /// vector from the row's pos cell, kept in row order.
    /// </summary>
    public Dictionary<int, List<List<float[]>>> PosDic()
    {
        Dictionary<int, List<List<float[]>>> dic = new Dictionary<int, List<List<float[]>>>();
        foreach (var item in dataList)
        {
            List<float[]> singlePosList = new List<float[]>();
            // A new outer list is made for every row, but it is only stored the first time its
            // chapter is seen; later rows of that chapter are appended to the list already in the
            // dictionary and this one is dropped.
            List<List<float[]>> list = new List<List<float[]>>();
            string[] s_pos;
            // "0" means no position: the row still gets one entry, a single-element array holding
            // 0, so row indices stay aligned with the other dictionaries.
            if (item.pos != "0")
            {
                // For example "1.5#2&3#4" splits into "1.5#2" and "3#4", which become {1.5, 2} and
                // {3, 4}; vectors may differ in length.
                s_pos = item.pos.Split('&');
                foreach (var s in s_pos)
                {
                    string[] s_value = s.Split('#');
                    float[] float_value = new float[s_value.Length];
                    for (int i = 0; i < s_value.Length; i++)
                    {
                        float v;
                        // A segment that fails to parse, such as an empty one from "1##2", leaves
                        // v at 0 instead of throwing.
                        float.TryParse(s_value[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v);
                        float_value[i] = v;
                    }
                    singlePosList.Add(float_value);
                }
            }
            else
                singlePosList.Add(new float[1]);
            // Only chapters 1 to 10 have a case; any other chapterId falls through with no entry,
            // so that row is missing from the result.
            switch (item.chapterId)
            {
                case 1:
                    if (!dic.ContainsKey(1))
                    {
                        dic.Add(1, list);
                    }
                    dic[1].Add(singlePosList);
                    break;
                case 2:
                    if (!dic.ContainsKey(2))
                    {
                        dic.Add(2, list);
                    }
                    dic[2].Add(singlePosList);
                    break;
                case 3:
                    if (!dic.ContainsKey(3))
                    {
                        dic.Add(3, list);
                    }
                    dic[3].Add(singlePosList);
                    break;
                case 4:
                    if (!dic.ContainsKey(4))
                    {
                        dic.Add(4, list);
                    }
                    dic[4].Add(singlePosList);
                    break;
                case 5:
                    if (!dic.ContainsKey(5))
                    {
                        dic.Add(5, list);
                    }
                    dic[5].Add(singlePosList);
                    break;
                case 6:
                    if (!dic.ContainsKey(6))
                    {
                        dic.Add(6, list);
                    }
                    dic[6].Add(singlePosList);
                    break;
                case 7:
                    if (!dic.ContainsKey(7))
                    {
                        dic.Add(7, list);
                    }
                    dic[7].Add(singlePosList);
                    break;
                case 8:
                    if (!dic.ContainsKey(8))
                    {
                        dic.Add(8, list);
                    }
                    dic[8].Add(singlePosList);
                    break;
                case 9:
                    if (!dic.ContainsKey(9))
                    {
                        dic.Add(9, list);
                    }
                    dic[9].Add(singlePosList);
                    break;
                case 10:
                    if (!dic.ContainsKey(10))
                    {
                        dic.Add(10, list);
                    }
                    dic[10].Add(singlePosList);
                    break;
            }
        }
        // Nothing is cached on the asset, so each call reparses every row; callers that read often
        // keep the returned dictionary.
        return dic;
    }
    /// <summary>
    /// Builds chapterId -&gt; one list of parent names per row, split on '&amp;' and kept in row
    /// order.
    /// </summary>
    public Dictionary<int, List<List<string>>> ParentDic()
    {
        Dictionary<int, List<List<string>>> dic = new Dictionary<int, List<List<string>>>();
        for(int i=0;i<dataList.Count;i++)
        {
            List<string> parentList = new List<string>();
            List<List<string>> list = new List<List<string>>();
            // The cell is split only when it holds '&'; a single name, or the "0" no-parent
            // marker, is stored as a one-element list as it is, so "A&B" gives ["A", "B"] and "0"
            // gives ["0"].
            if(dataList[i].parent!="0"&& dataList[i].parent.IndexOf('&') != -1)
            {
                string[] s_parent = dataList[i].parent.Split('&');
                for (int j = 0; j < s_parent.Length; j++)
                {
                    parentList.Add(s_parent[j]);
                }
            }
            else
                parentList.Add(dataList[i].parent);
            // Same chapter grouping as PosDic, so each parent list lines up with the row at the
            // same index there.
            switch (dataList[i].chapterId)
            {
                case 1:
                    if (!dic.ContainsKey(1))
                    {
                        dic.Add(1, list);
                    }
                    dic[1].Add(parentList);
                    break;
                case 2:
                    if (!dic.ContainsKey(2))
                    {
                        dic.Add(2, list);
                    }
                    dic[2].Add(parentList);
                    break;
                case 3:
                    if (!dic.ContainsKey(3))
                    {
                        dic.Add(3, list);
                    }
                    dic[3].Add(parentList);
                    break;
                case 4:
                    if (!dic.ContainsKey(4))
                    {
                        dic.Add(4, list);
                    }
                    dic[4].Add(parentList);
                    break;
                case 5:
                    if (!dic.ContainsKey(5))
                    {
                        dic.Add(5, list);
                    }
                    dic[5].Add(parentList);
                    break;
                case 6:
                    if (!dic.ContainsKey(6))
                    {
                        dic.Add(6, list);
                    }
                    dic[6].Add(parentList);
                    break;
                case 7:
                    if (!dic.ContainsKey(7))
                    {
                        dic.Add(7, list);
                    }
                    dic[7].Add(parentList);
                    break;
                case 8:
                    if (!dic.ContainsKey(8))
                    {
                        dic.Add(8, list);
                    }
                    dic[8].Add(parentList);
                    break;
                case 9:
                    if (!dic.ContainsKey(9))
                    {
                        dic.Add(9, list);
                    }
                    dic[9].Add(parentList);
                    break;
                case 10:
                    if (!dic.ContainsKey(10))
                    {
                        dic.Add(10, list);
                    }
                    dic[10].Add(parentList);
                    break;
            }
        }
        return dic;
    }
    /// <summary>
    /// Builds chapterId -&gt; per-row offset vectors from the offect cell, parsed exactly like pos
    /// in PosDic.
    /// </summary>
    public Dictionary<int, List<List<float[]>>> OffectDic()
    {
        Dictionary<int, List<List<float[]>>> dic = new Dictionary<int, List<List<float[]>>>();
        foreach (var item in dataList)
        {
            List<float[]> singleOffsetList = new List<float[]>();
            List<List<float[]>> list = new List<List<float[]>>();
            string[] s_offset;
            // Unlike pos, "0" here gives a two-element zero array, {0, 0}, as the row's single
            // offset.
            if (item.offect != "0")
            {
                s_offset = item.offect.Split('&');
                foreach (var s in s_offset)
                {
                    string[] s_value = s.Split('#');
                    float[] float_value = new float[s_value.Length];
                    for (int i = 0; i < s_value.Length; i++)
                    {
                        float v;
                        float.TryParse(s_value[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v);
                        float_value[i] = v;
                    }
                    singleOffsetList.Add(float_value);
                }
            }
            else
                singleOffsetList.Add(new float[2]);
            switch (item.chapterId)
            {
                case 1:
                    if (!dic.ContainsKey(1))
                    {
                        dic.Add(1, list);
                    }
                    dic[1].Add(singleOffsetList);
                    break;
                case 2:
                    if (!dic.ContainsKey(2))
                    {
                        dic.Add(2, list);
                    }
                    dic[2].Add(singleOffsetList);
                    break;
                case 3:
                    if (!dic.ContainsKey(3))
                    {
                        dic.Add(3, list);
                    }
                    dic[3].Add(singleOffsetList);
                    break;
                case 4:
                    if (!dic.ContainsKey(4))
                    {
                        dic.Add(4, list);
                    }
                    dic[4].Add(singleOffsetList);
                    break;
                case 5:
                    if (!dic.ContainsKey(5))
                    {
                        dic.Add(5, list);
                    }
                    dic[5].Add(singleOffsetList);
                    break;
                case 6:
                    if (!dic.ContainsKey(6))
                    {
                        dic.Add(6, list);
                    }
                    dic[6].Add(singleOffsetList);
                    break;
                case 7:
                    if (!dic.ContainsKey(7))
                    {
                        dic.Add(7, list);
                    }
                    dic[7].Add(singleOffsetList);
                    break;
                case 8:
                    if (!dic.ContainsKey(8))
                    {
                        dic.Add(8, list);
                    }
                    dic[8].Add(singleOffsetList);
                    break;
                case 9:
                    if (!dic.ContainsKey(9))
                    {
                        dic.Add(9, list);
                    }
                    dic[9].Add(singleOffsetList);
                    break;
                case 10:
                    if (!dic.ContainsKey(10))
                    {
                        dic.Add(10, list);
                    }
                    dic[10].Add(singleOffsetList);
                    break;
            }
        }
        return dic;
    }
    /// <summary>
    /// Groups the rows themselves by chapter, keeping their order in dataList, so index k here
    /// matches index k in PosDic, ParentDic and OffectDic.
    /// </summary>
    public Dictionary<int, List<TargetItem>> DataDic()
    {
        Dictionary<int, List<TargetItem>> dic = new Dictionary<int, List<TargetItem>>();
        for (int i = 0; i < dataList.Count; i++)
        {
            List<TargetItem> list = new List<TargetItem>();
            // The same 1-to-10 filter as the other builders applies, which keeps their per-chapter
            // indices in step.
            switch (dataList[i].chapterId)
            {
                case 1:
                    if (!dic.ContainsKey(1))
                    {
                        dic.Add(1, list);
                    }
                    dic[1].Add(dataList[i]);
                    break;
                case 2:
                    if (!dic.ContainsKey(2))
                    {
                        dic.Add(2, list);
                    }
                    dic[2].Add(dataList[i]);
                    break;
                case 3:
                    if (!dic.ContainsKey(3))
                    {
                        dic.Add(3, list);
                    }
                    dic[3].Add(dataList[i]);
                    break;
                case 4:
                    if (!dic.ContainsKey(4))
                    {
                        dic.Add(4, list);
                    }
                    dic[4].Add(dataList[i]);
                    break;
                case 5:
                    if (!dic.ContainsKey(5))
                    {
                        dic.Add(5, list);
                    }
                    dic[5].Add(dataList[i]);
                    break;
                case 6:
                    if (!dic.ContainsKey(6))
                    {
                        dic.Add(6, list);
                    }
                    dic[6].Add(dataList[i]);
                    break;
                case 7:
                    if (!dic.ContainsKey(7))
                    {
                        dic.Add(7, list);
                    }
                    dic[7].Add(dataList[i]);
                    break;
                case 8:
                    if (!dic.ContainsKey(8))
                    {
                        dic.Add(8, list);
                    }
                    dic[8].Add(dataList[i]);
                    break;
                case 9:
                    if (!dic.ContainsKey(9))
                    {
                        dic.Add(9, list);
                    }
                    dic[9].Add(dataList[i]);
                    break;
                case 10:
                    if (!dic.ContainsKey(10))
                    {
                        dic.Add(10, list);
                    }
                    dic[10].Add(dataList[i]);
                    break;
            }
        }
        return dic;
    }
}
