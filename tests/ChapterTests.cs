/*
 * Plays chapters end to end: target placement, the opening cartoon, finding targets, completion
 * and post cards, the target list panel and the parsing of the target cache tables. Open starts
 * the game and enters a chapter through the loading scene, and CloseCartoon clicks through both
 * cartoon pages. FindTarget first opens the prop that hides a target when the target starts
 * inactive, and FindAll does this for every row FindTargetController holds for the chapter. Marked
 * reads the finded mark on a target's list entry.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VelleNix.LORVAREL.Components;
using Xunit;

public class ChapterTests : GameTest
{
    // Opens the chapter through the loading scene, as a level card does.
    static void Open(int chapter, PackType pack = PackType.Default)
    {
        // 0 is the default channel, the value Start uses when none is given.
        Start(0, pack);
        EnterChapter(chapter);
    }

    static void CloseCartoon()
    {
        Do("click nextBtn");
        // Two clicks step past both pages of the opening cartoon.
        Do("click nextBtn");
    }

    static GameObject Target(string iconId)
    {
        // Inactive objects are searched as well, since hidden targets start inactive under their
        // prop.
        return Object.FindObjectsOfType<ClickFindedTarget>(true).First(v => v.name == iconId).gameObject;
    }

    // Clicks the target, after its parent prop when it is hidden there.
    static void FindTarget(string iconId)
    {
        GameObject target = Target(iconId);
        // Clicking the parent prop by name is expected to reveal the target before it is clicked.
        if (!target.activeSelf) Do("click " + target.transform.parent.name);
        Do("click " + iconId);
    }

    static void FindAll(int chapter)
    {
        foreach (var row in FindTargetController.instance.dataDic[chapter]) FindTarget(row.iconId);
    }

    static bool Marked(string iconId)
    {
        // Only list entries on active objects are searched here.
        return Object.FindObjectsOfType<TargetViewItem>().First(v => v.iconId == iconId).transform.Find("finded").gameObject.activeSelf;
    }

    [Fact]
    public void ChapterSetsUpTargetsAndStepsThroughCartoon()
    {
        Open(1);
        var key = Target("key").transform.localPosition;
        // The key's spot is one of three candidates, so the test checks membership rather than one
        // value.
        Assert.Contains(new Vector3(key.x, key.y, key.z), new[] { new Vector3(-3, 1, 0), new Vector3(2, -1, 0), new Vector3(0, 2, 0) });
        GameObject cup = Target("cup"), feather = Target("feather");
        Assert.Equal("drawer1", cup.transform.parent.name);
        Assert.Equal(new Vector3(1.5f, 0, 0), cup.transform.localPosition);
        Assert.False(cup.activeSelf);
        // The feather sits under one of two bushes, with an x offset of +1.5 under bush1a and -1.5
        // otherwise.
        Assert.Equal(feather.transform.parent.name == "bush1a" ? 1.5f : -1.5f, feather.transform.localPosition.x);
        Assert.False(feather.activeSelf);

        Image page = Find("StartCartoon").transform.Find("image").GetComponent<Image>();
        Assert.Equal("1_1", page.sprite.name);
        string nextText = TextOf("nextText");
        Do("click nextBtn");
        Assert.Equal("1_2", page.sprite.name);
        // The next button's label changes on the last page.
        Assert.NotEqual(nextText, TextOf("nextText"));
        Do("click nextBtn");
        Assert.Null(Find("StartCartoon"));
    }

    [Fact]
    public void FindingTargetsCompletesChapter()
    {
        Open(1);
        CloseCartoon();
        Do("click key");
        // Clicking a visible target stores status 1 under its icon id in the chapter's save data
        // and raises the found count.
        Assert.Equal(1, GameDataManager.GetChapterData(1).TargetsStatus["key"]);
        Assert.Equal(1, FindTargetController.instance.findedTargetCount);
        Assert.True(Marked("key") && !Marked("cup"));
        // A quan marker spawns at the target's position and is gone after 1.5 s.
        Assert.Equal(Target("key").transform.position, Find("quan(Clone)").transform.position);
        Assert.True(FindTargetController.instance.GetComponent<AudioSource>().isPlaying);
        Host.Run(1.5f);
        Assert.Null(Find("quan(Clone)"));
        // A second click on a found target does not count it again.
        Do("click key");
        Assert.Equal(1, FindTargetController.instance.findedTargetCount);
        Assert.Null(Find("CompleteView"));

        FindTarget("cup");
        FindTarget("feather");
        Assert.Equal(3, FindTargetController.instance.findedTargetCount);
        // With all three found, the completion view opens on the chapter panel and the game panel
        // is hidden.
        Assert.NotNull(Find("CompleteView"));
        Assert.NotNull(Find("ChapterPanel"));
        Assert.Null(Find("GamePanel"));
        Do("click nextBtn");
        Host.Run(1);
        // EnterChapter maps chapter n to scene n + 1, so scene 3 is chapter 2, the next chapter.
        Assert.Equal(3, Host.ActiveScene);
        Assert.NotNull(Find("coin"));
        Restart();
        // After a restart the save shows chapter 1 both completed and finished, which unlocks
        // level 2 but not level 3.
        Assert.True(GameDataManager.GetChapterData(1).IsCompleted && GameDataManager.GetChapterData(1).IsFinished);
        Assert.True(GameDataManager.LevelUnlocked(2));
        Assert.False(GameDataManager.LevelUnlocked(3));
    }

    [Fact]
    public void LastChapterOfPackShowsPostCard()
    {
        Open(10);
        CloseCartoon();
        FindAll(10);
        // For chapter 10 the completion shows on the game panel instead. Next leads to the post
        // card, and staying there loads scene 11.
        Assert.NotNull(Find("GamePanel"));
        Assert.Null(Find("ChapterPanel"));
        Do("click nextBtn");
        Assert.Null(Find("CompleteView"));
        Assert.Equal("postCard10", Find("cardImg").GetComponent<Image>().sprite.name);
        Do("click stayThisGateBtn");
        Assert.Null(Find("PostCardView"));
        Assert.Equal(11, Host.ActiveScene);
    }

    [Fact]
    public void PostCardNextGoesOnAfterDemoPack()
    {
        // Chapter 3 ends the First3 pack, and its post card's next button returns to scene 0
        // rather than opening chapter 4.
        Open(3, PackType.First3);
        CloseCartoon();
        FindAll(3);
        Do("click nextBtn");
        Do("click nextGateBtn");
        Host.Run(1);
        Assert.Equal(0, Host.ActiveScene);
    }

    [Fact]
    public void TargetListShowsTipsFocusesAndResets()
    {
        Open(1);
        CloseCartoon();
        var items = Find("Content").GetComponentsInChildren<TargetViewItem>();
        // List entries follow the order of the chapter's rows.
        Assert.Equal(new[] { "key", "cup", "feather" }, items.Select(v => v.iconId));
        Host.Click(items[0].gameObject);
        Assert.Equal("\nA key turns the pins inside a lock.\n", TextOf("tip"));
        // A wheel value of 1 with the pointer at (960, 70) moves the content's y to -10.
        Host.MoveMouse(new Vector2(960, 70));
        Host.SetAxis("Mouse ScrollWheel", 1);
        Host.Step();
        Assert.Equal(-10, ((RectTransform)Find("Content").transform).anchoredPosition.y);

        ViewManager._instance.Show("SettingView", null);
        Host.Step();
        // After a click and a language change, no PopView is open. The next click shows the tip in
        // the newly chosen language, and 61 s later the tip has closed.
        Host.Click(items[0].gameObject);
        Do("click languageLeftButton");
        Assert.Null(Find("PopView"));
        Host.Click(items[0].gameObject);
        Assert.Equal("\n钥匙\n", TextOf("tip"));
        Host.Run(61);
        Assert.Null(Find("PopView"));

        Do("click key");
        // Two clicks on the unfound cup's entry leave the camera off the key, while two on the
        // found key's entry centre the camera on it within 0.5 s.
        Host.Click(items[1].gameObject);
        Host.Click(items[1].gameObject);
        Host.Run(0.5f);
        Assert.NotEqual((Vector2)Target("key").transform.position, (Vector2)Camera.main.transform.position);
        Host.Click(items[0].gameObject);
        Host.Click(items[0].gameObject);
        Host.Run(0.5f);
        Assert.Equal((Vector2)Target("key").transform.position, (Vector2)Camera.main.transform.position);

        // A confirmed reset clears the key's mark and empties the chapter's saved statuses.
        Do("click resetBtn");
        Do("click confirmBtn");
        Assert.False(Marked("key"));
        Assert.Empty(GameDataManager.GetChapterData(1).TargetsStatus);

        // Leaving the chapter lets go of the settings hooks.
        SceneController._instance.ChangeScene(1);
        Host.Step();
        Assert.Null(SettingView.clearOneStorage);
        Assert.Null(SettingView.updateTargetItemTip);
    }

    [Fact]
    public void CacheTablesKeepRowsAlignedPerChapter()
    {
        var cache = ScriptableObject.CreateInstance<FindTargetCache>();
        // Cells use & between entries and # between numbers within an entry. The chapter 11 row
        // does not appear among DataDic's keys.
        cache.dataList.Add(new TargetItem { chapterId = 2, pos = "1.5#2#3&4#5#6", parent = "0", offect = "0" });
        cache.dataList.Add(new TargetItem { chapterId = 11, pos = "0", parent = "a", offect = "0" });
        cache.dataList.Add(new TargetItem { chapterId = 2, pos = "0", parent = "a&b", offect = "1#2&3#4.5" });
        Assert.Equal(new[] { 2 }, cache.DataDic().Keys);
        // The cells are read with a dot decimal whatever the machine's culture.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma, so "1.5" and "4.5" would be misread by a
        // culture-bound parse.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(new[] { new[] { 1.5f, 2, 3 }, new[] { 4f, 5, 6 } }, cache.PosDic()[2][0]);
            Assert.Equal(new[] { 3f, 4.5f }, cache.OffectDic()[2][1][1]);
        }
        finally
        {
            // Restored in finally, so that a failed assert does not leave German culture for the
            // next test.
            CultureInfo.CurrentCulture = culture;
        }
        // A plain "0" cell gives one zeroed entry: one float wide for pos and two wide for offect.
        Assert.Equal(new[] { new float[1] }, cache.PosDic()[2][1]);
        Assert.Equal(new[] { "0" }, cache.ParentDic()[2][0]);
        // Parent cells split on & in the same way.
        Assert.Equal(new[] { "a", "b" }, cache.ParentDic()[2][1]);
        Assert.Equal(new[] { new float[2] }, cache.OffectDic()[2][0]);
    }
}
