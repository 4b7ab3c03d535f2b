/*
 * Serializable record for one findable target: its chapter and index, the iconId that names both
 * the prefab under Prefab_findTarget and the object that clicks are matched against, a tip text
 * per language, and position, parent and offset data kept as strings.
 */
using UnityEngine;
using Excel;
using LitJson;
using System;
using UnityEngine.UI;

[Serializable]
public class TargetItem {
    /// <summary>所属关卡Id</summary> 
    public int chapterId;
    /// <summary>位置编号</summary>
    public int index;
    /// <summary>物件添加文件路径</summary>
    public string iconId;
    /// <summary>物体内容教育提示</summary>
    public string tip;
    /// <summary>随机位置点</summary>
    public string pos;
    /// <summary>父级物体</summary>
    public string parent;
    /// <summary>大小及旋转角度</summary>
    public string offect;
    /// <summary>英文Tip</summary>
    public string englishTip;
    /// <summary>日文Tip</summary>
    public string japaneseTip;
    /// <summary>韩文Tip</summary>
    public string koreanTip;
    /// <summary>德文Tip</summary>
    public string germanTip;
    /// <summary>义大利文</summary>
    public string italianTip;
    /// <summary>西班牙语</summary>
    public string spanishTip;
    /// <summary>中国繁体</summary>
    public string chineseTraditionalTip;
}
