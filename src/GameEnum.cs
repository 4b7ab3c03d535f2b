using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using VelleNix.Controller;
using VelleNix.Script;

public class GameEnum : MonoBehaviour {

    /// <summary>
    /// Matches the eight LanguageType members and the eight names in the last row of LanguageNames.
    /// </summary>
    public const int LANGUAGECOUNT = 8;
    private static readonly string[][] LanguageNames = new string[][] {
        new string[]{ "中文", "英文", "日文", "韩文", "德文"},
        new string[]{ "chinese","english","japanese","korean","german"},
        new string[]{ "中文", "英文", "日文语", "ハングル", "エドウィン・" },
        new string[] { "중국어", "영어", "일본어", "한글", "독일어" },
        new string[] { "Das ist chinesisch", "Englisch", "Japanisch", "Koreanisch", "Deutsch, glaube ich"},
        new string[]{ "中文简体", "English", "日本語", "한국어", "Deutsch", "Italiano", "Español", "中文繁体" },
    };

    /// <summary>
    /// 语言版本
    /// </summary>
    public enum LanguageType {
        Chinese,
        English,
        Japanese,
        Korea,
        German,
        Italian,
        Spanish,
        ChineseTraditional
    }
    /// <summary>
    /// 动画播放方式
    /// </summary>
    public enum AnimationStyle {
        /// <summary>
        /// 无动画
        /// </summary>
        none,
        /// <summary>
        /// 点击后显示一次
        /// </summary>
        clickDisplay,
        /// <summary>
        /// 自动播放一次
        /// </summary>
        autoPlayTween,
        /// <summary>
        /// 点击后移动一次
        /// </summary>
        clickPlayTween,
        /// <summary>
        /// 可暂停
        /// </summary>
        canPause,
        /// <summary>
        /// 点击播放一次后返回原点
        /// </summary>
        clickPlayOnce,
    }
    /// <summary>
    /// 帅状动画播放方式
    /// </summary>
    public enum AnimatorStyle {
        /// <summary>
        /// 无动画
        /// </summary>
        none,
        /// <summary>
        /// 点击后显示一次
        /// </summary>
        clickNormalDisplay,
        /// <summary>
        /// 自动播放一次
        /// </summary>
        autoPlayTween,
        /// <summary>
        /// 点击后移动一次
        /// </summary>
        clickPlayTween,
        /// <summary>
        /// 点击后飞一次飞出画面，再回到原位
        /// </summary>
        clickPlayBirdTween,
        /// <summary>
        /// 可暂停
        /// </summary>
        canPause,
        /// <summary>
        /// 点击播放一次动画后返回原位
        /// </summary>
        playOnceThenReset,
        /// <summary>
        /// 点击播放一次动画后消失
        /// </summary>
        playOnceThenDestroy,
        /// <summary>
        /// 播放一次动画
        /// </summary>
        playonce,
    }
    /// <summary>
    /// 帅状动画播放方式
    /// </summary>
    public enum DisplayAnimatorStyle {
        /// <summary>
        /// 循环播放
        /// </summary>
        loop,
        /// <summary>
        /// 播放一次
        /// </summary>
        once,
        /// <summary>
        /// 播放一次后不可见
        /// </summary>
        loopThenInvisible
    }
    /// <summary>
    /// 目标转换（找物件）
    /// </summary>
    public enum TargetTweenStyle {

        none,         //不动
        birdFly1,
        car,
    }
    /// <summary>
    /// 坐标动画播放方式
    /// </summary>
    public enum TweenStyle {
        line,
        pingpong,
        yoyo
    }

    /// <summary>
    /// Returns language display names from the last row of LanguageNames; count must stay at or below 8
    /// or indexing throws.
    /// </summary>
    public static List<string> GetDropContent(int count = LANGUAGECOUNT) {
        // Audit channels show only the first language.
        if (GameController._instance.channelType.HasFlag(ChannelType.Audit)) {
            count = 1;
        } else if (GameController._instance.packType == PackType.First3 || GameController._instance.packType == PackType.First4) {
            count = 8;
        }
        List<string> temp = new List<string>();
        // Only row 5 has eight entries; the other rows have five and would throw for a count above
        // 5.
        int index = 5;
        for (int i = 0; i < count; i++) {
            temp.Add(LanguageNames[index][i]);
        }
        if (GameDataManager.Restrict) {
            // With Restrict on, only the first entry is kept.
            temp.RemoveRange(1, temp.Count - 1);
        }
        return temp;
    }


}
