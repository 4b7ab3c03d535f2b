/*
 * Covers the level select scene: card contents and locks, drag scrolling with snap and scale, the
 * path from a card through the loading scene into a chapter, the lock and demo tips, and the
 * progress sprite. Card(n) takes the n-th child of the list content, so cards count from 1. Bar
 * and Tip read the horizontal scrollbar value and the tip view text. OpenSelect starts the game
 * and clicks the start button into scene 1.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests : GameTest
{
    static SelectGateItem Card(int n) { return Find("Content").transform.GetChild(n - 1).GetComponent<SelectGateItem>(); }

    static float Bar { get { return Find("Scrollbar Horizontal").GetComponent<Scrollbar>().value; } }

    static string Tip { get { return Find("ShowTipView").GetComponent<ShowTipView>().tip.text; } }

    static void OpenSelect(ChannelType channel = 0, PackType pack = PackType.Default)
    {
        Start(channel, pack);
        Do("click StartGameBtn");
        Assert.Equal(1, Host.ActiveScene);
    }

    static void Press(float x, float y)
    {
        Host.MoveMouse(new Vector2(x, y));
        Host.Press();
        Host.Step();
    }

    [Fact]
    public void SelectSceneShowsTheCardsScrollsSnapsAndCloses()
    {
        OpenSelect();
        // Card n opens gate n + 1, the scene index of chapter n.
        Assert.Equal(Enumerable.Range(2, 10), Enumerable.Range(1, 10).Select(n => Card(n).gateId));
        // On a fresh save only the first card is unlocked, every card shows icon 02003 with
        // nothing found, and card 10 has background 10.
        Assert.Equal(new[] { false }.Concat(Enumerable.Repeat(true, 9)), Enumerable.Range(1, 10).Select(n => Card(n).lockObj.activeSelf));
        Assert.All(Enumerable.Range(1, 10), n => Assert.Equal("02003", Card(n).icon.sprite.name));
        Assert.Equal("10", Card(10).bg.sprite.name);
        // The focused card has scale 1 and the others 0.8. The background sprite is named after
        // the focused card's zero-based index.
        Assert.Equal(1, Card(1).transform.localScale.x);
        Assert.Equal(0.8f, Card(2).transform.localScale.x);
        Assert.Equal("0", Find("bgSprite").GetComponent<SpriteRenderer>().sprite.name);

        // Dragging the view 200 px left moves the bar into card 3's band; the release snaps it there.
        Press(960, 540);
        Host.MoveMouse(new Vector2(760, 540));
        Host.Step();
        // Mid-drag the bar reads 0.205. The release snaps it to card 3's value, 0.9445 / 9 × 2 +
        // 0.005, which is about 0.2149.
        Assert.Equal(0.205f, Bar, 3);
        Host.Release();
        Host.Step();
        Assert.Equal(0.9445f / 9 * 2 + 0.005f, Bar, 4);
        Assert.Equal(1, Card(3).transform.localScale.x);
        Assert.Equal(0.8f, Card(1).transform.localScale.x);
        Assert.Equal("2", Find("bgSprite").GetComponent<SpriteRenderer>().sprite.name);

        // A drag that starts on a card is not a click on it.
        Host.Drag(Card(1).gameObject, new Vector2(30, 0));
        // 0.2 s after the drag the scene is still 1, so no chapter opened.
        Host.Run(0.2f);
        Assert.Equal(1, Host.ActiveScene);

        // An eleventh card takes part as well: at the bar's end it is the one that grows.
        Object.Instantiate(Resources.Load("prefab/GateItem"), Find("Content").transform, true);
        // Setting the bar to its end and stepping one frame applies the scaling to the new card.
        Find("Scrollbar Horizontal").GetComponent<Scrollbar>().value = 1;
        Host.Step();
        Assert.Equal(1, Card(11).transform.localScale.x);

        Do("click CloseBtn");
        Assert.Equal(0, Host.ActiveScene);
    }

    [Fact]
    public void ACardOpensItsChapterThroughTheLoadingScene()
    {
        OpenSelect();
        GameObject controller = Find("GameController");
        AudioSource music = Find("SoundController").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal("bg1", music.clip.name);
        // A volume change keeps the same track.
        SoundController._instance.ChangeBgMusicValue(-0.1f);
        Assert.Equal("bg1", music.clip.name);
        Host.Click(Card(1).gameObject);
        var shown = new List<string>();
        Text label = null;
        for (int i = 0; i < 30 && Host.ActiveScene != 2; i++)
        {
            Host.Step();
            // The label is grabbed once the loading scene, index 12, is active, and it is kept
            // after that scene unloads.
            label = label ?? (Host.ActiveScene == 12 ? Find("LoadingText").GetComponent<Text>() : null);
            // The last text is set on the frame the chapter opens: read it from the destroyed label
            string text = label?.text;
            if (!string.IsNullOrEmpty(text) && !shown.Contains(text)) shown.Add(text);
        }
        // Loading reports four steps. The chapter opens with the same GameController object, the
        // SoundController still present and the music stopped.
        Assert.Equal(new[] { "0 %", "30 %", "60 %", "100 %" }, shown);
        Assert.Equal(2, Host.ActiveScene);
        Assert.Same(controller, Find("GameController"));
        Assert.NotNull(Find("SoundController"));
        Assert.False(music.isPlaying);
        // A timeSinceLevelLoad under 0.05 s shows that the chapter was checked on the frame it
        // loaded.
        Assert.True(Time.timeSinceLevelLoad < 0.05f);
    }

    [Fact]
    public void ALockedCardShowsATipUnlessAllLevelsAreUnlocked()
    {
        Start();
        // Marking chapter 1 completed unlocks card 2. Card 3 stays locked because chapter 2 is not
        // done.
        GameDataManager.GetChapterData(1).IsCompleted = true;
        Do("click StartGameBtn");
        Assert.False(Card(2).lockObj.activeSelf);
        Assert.True(Card(3).lockObj.activeSelf);
        Do("click GateItem(Clone) 3");
        Assert.Equal("Not enough items found in the previous level", Tip);
        Assert.Equal(1, Host.ActiveScene);

        // With UnlockLevels set, the same click loads scene 4, which is chapter 3.
        GlobalFunction.UnlockLevels = true;
        Do("click GateItem(Clone) 3");
        Assert.Equal(4, Host.ActiveScene);
    }

    [Fact]
    public void TheAuditChannelShowsNoLocksAndOpensAnyCard()
    {
        OpenSelect(ChannelType.Audit);
        Assert.All(Enumerable.Range(1, 10), n => Assert.False(Card(n).lockObj.activeSelf));
        Do("click GateItem(Clone) 6");
        Assert.Equal(7, Host.ActiveScene);
    }

    [Theory]
    [InlineData(PackType.First3, 4)]
    [InlineData(PackType.First4, 5)]
    public void ADemoPackRefusesCardsPastItsSizeInTheLanguagesWording(PackType pack, int firstRefused)
    {
        OpenSelect(pack: pack);
        // The first card past the pack gives the demo tip. The card before it is in the pack but
        // still locked, so it gives the lock tip.
        Do("click GateItem(Clone) " + firstRefused);
        Assert.Equal("Not available in the demo.", Tip);
        Do("click GateItem(Clone) " + (firstRefused - 1));
        Assert.Equal("Not enough items found in the previous level", Tip);
        GlobalFunction.UnlockLevels = true;
        Host.Run(1.1f);
        // The demo tip follows the current language, so the Traditional Chinese index gives other
        // wording, while the unlock flag lets the last in-pack card open.
        GameDataManager.SetLanguageIndex((int)GameEnum.LanguageType.ChineseTraditional);
        Do("click GateItem(Clone) " + firstRefused);
        Assert.Equal("Demo版本，暂未开放", Tip);
        Assert.Equal(1, Host.ActiveScene);
        Do("click GateItem(Clone) " + (firstRefused - 1));
        Assert.Equal(firstRefused, Host.ActiveScene);
    }

    [Fact]
    public void TheProgressSpriteFollowsTheChaptersFoundCount()
    {
        Start();
        var targets = Resources.Load<FindTargetCache>("DataAssets/FindTarget").DataDic();
        // Finding every target of chapter 1 and one of chapter 2 gives sprites 02001 and 02002,
        // and chapter 3, with none found, keeps 02003.
        foreach (TargetItem target in targets[1]) GameDataManager.SetFinded(1, target.iconId);
        GameDataManager.SetFinded(2, targets[2][0].iconId);
        Do("click StartGameBtn");
        Assert.Equal(new[] { "02001", "02002", "02003" }, Enumerable.Range(1, 3).Select(n => Card(n).icon.sprite.name));
    }
}
