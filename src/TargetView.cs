/*
 * The chapter's target list: one TargetViewItem a target of the open chapter, marked once found.
 * Finding the last target completes the chapter and shows CompleteView. In the timed pack it
 * runs the chapter's countdown and shows TimeOver at zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VelleNix.Controller;
using VelleNix.LORVAREL;
using VelleNix.LORVAREL.Components;

public class TargetView : MonoBehaviour
{
    public Transform content;
    public CountDown countDown;
    public TimeOver timeOver;
    /// <summary>
    /// Kept in the order of the chapter's data list, so UpdateTip can pair items[i] with datas[i].
    /// </summary>
    private readonly List<TargetViewItem> items = new List<TargetViewItem>();

    void Start()
    {
        int chapterId = GameController.ChapterId();
        var controller = FindTargetController.instance;
        // datas, posDic and parentDic are all read with the same index i in the loop below, so a
        // shorter posDic or parentDic entry for the chapter throws there.
        var datas = controller.dataDic[chapterId];
        var posDic = controller.cache.PosDic()[chapterId];
        var parentDic = controller.cache.ParentDic()[chapterId];
        var prefab = Resources.Load("prefab/TargetViewItem");
        for (int i = 0; i < datas.Count; i++)
        {
            var item = ((GameObject)Instantiate(prefab, content, false)).GetComponent<TargetViewItem>();
            item.chapterId = chapterId;
            item.index = datas[i].index;
            item.iconId = datas[i].iconId;
            item.posList = posDic[i];
            item.parentList = parentDic[i];
            item.tip = TipOf(datas[i]);
            // item is declared inside the loop, so each button's lambda captures its own item, and
            // it reads item.tip only at click time, so tips changed by UpdateTip show up.
            item.GetComponent<Button>().onClick.AddListener(() => PopView.mInstance.Show(item.tip));
            items.Add(item);
        }
        // Marks the targets already found in saved data before any new find is reported.
        MarkFinded();
        // OnDestroy removes these same three handlers; left in place, the static SettingView
        // events would keep calling a destroyed view.
        controller.updateBtnStyle += UpdateBtnStyle;
        SettingView.updateTargetItemTip += UpdateTip;
        SettingView.clearOneStorage += ClearChapter;
        if (GameController._instance.packType == PackType.Level4Repeat)
        {
            int limit = GameController._instance.timedown;
            // limit is captured at Start, while findedTargetCount is read only when the countdown
            // ends, so TimeOver gets the count at that moment.
            countDown.StartCountDown(limit, () => timeOver.Show(controller.findedTargetCount, limit));
        }
    }

    void OnDestroy()
    {
        FindTargetController.instance.updateBtnStyle -= UpdateBtnStyle;
        SettingView.updateTargetItemTip -= UpdateTip;
        SettingView.clearOneStorage -= ClearChapter;
    }

    /// <summary>
    /// The tip column of the current language, in the order of GameEnum.LanguageType.
    /// </summary>
    static string TipOf(TargetItem data)
    {
        // The saved index is cast to the enum, so any value that matches none of these cases falls
        // through to data.tip.
        switch ((GameEnum.LanguageType)GameDataManager.GetLanguageIndex())
        {
            case GameEnum.LanguageType.English: return data.englishTip;
            case GameEnum.LanguageType.Japanese: return data.japaneseTip;
            case GameEnum.LanguageType.Korea: return data.koreanTip;
            case GameEnum.LanguageType.German: return data.germanTip;
            case GameEnum.LanguageType.Italian: return data.italianTip;
            case GameEnum.LanguageType.Spanish: return data.spanishTip;
            case GameEnum.LanguageType.ChineseTraditional: return data.chineseTraditionalTip;
            default: return data.tip;
        }
    }

    void MarkFinded()
    {
        var status = GameDataManager.GetChapterData(GameController.ChapterId()).TargetsStatus;
        foreach (var item in items)
        {
            int value;
            // A target counts as found only when its iconId has status 1; a missing key or any
            // other value hides the mark. Each item must have a child named finded, or Find gives
            // null and this throws.
            item.transform.Find("finded").gameObject.SetActive(status.TryGetValue(item.iconId, out value) && value == 1);
        }
    }

    void UpdateBtnStyle()
    {
        MarkFinded();
        int chapterId = GameController.ChapterId();
        // Completion is judged by the saved count, not by the marks: with 8 items, a count of 0 to
        // 7 returns here and a count of 8 or more completes the chapter.
        if (GameDataManager.Count(chapterId) < items.Count)
        {
            return;
        }
        var data = GameDataManager.GetChapterData(chapterId);
        data.IsCompleted = true;
        data.IsFinished = true;
        // Both flags are saved before CompleteView is shown.
        GameDataManager.Save();
        if (GameController._instance.channelType.HasFlag(ChannelType.Steam))
        {
            SteamController.Ins.OnGameStateChange(EClientGameState.CurrentLevel);
        }
        // A null parent makes ViewManager put CompleteView under the object named Canvas.
        ViewManager._instance.Show("CompleteView", null);
    }

    void UpdateTip()
    {
        var datas = FindTargetController.instance.dataDic[GameController.ChapterId()];
        for (int i = 0; i < items.Count; i++)
        {
            // Relies on datas still matching items in order and length, as Start built them.
            items[i].tip = TipOf(datas[i]);
        }
    }

    void ClearChapter()
    {
        // The reset runs first, so MarkFinded reads the statuses as they are after it.
        GameDataManager.ResetChapter(GameController.ChapterId());
        MarkFinded();
    }
}
