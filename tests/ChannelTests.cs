/*
 * Checks the game's behaviour per distribution channel. It covers the Wegame anti-addiction
 * actions that arrive through the rail SDK event queue, the audit build's reduced settings and
 * open levels, and the ChannelSetter component that switches objects on per channel. PostAction
 * builds the action JSON by hand, posts it as an SDK event and runs enough time for the game's
 * pump to deliver it. Tips reads every Text under healthTips, hidden ones included.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using rail;
using UnityEngine;
using UnityEngine.UI;
using VelleNix;
using VelleNix.Script;
using Xunit;

public class ChannelTests : GameTest
{
    // The platform sends one anti-addiction action; RailManager pumps events every 0.1 s.
    static void PostAction(string type, string title = "", string content = "", int seconds = 0)
    {
        // Values are concatenated without escaping, so callers pass plain text with no quotes or
        // backslashes.
        string json = "{\"actions\":[{\"action\":{\"type\":{\"id\":\"1\",\"namne\":\"" + type + "\"},\"title\":\"" + title
            + "\",\"content\":\"" + content + "\",\"display_duration_seconds\":" + seconds + "}}]}";
        rail_api.PostEvent(RAILEventID.kRailEventCustomizeAntiAddictionActions, new RailCustomizeAntiAddictionActions { anti_addiction_actions = json });
        // 0.15 s is longer than the 0.1 s pump interval, so at least one pump has run before the
        // caller checks.
        Host.Run(0.15f);
    }

    // Content and button label of HealthTips, shown or not.
    static string[] Tips()
    {
        // Passing true includes inactive children, so the texts can be read while the tips panel
        // is hidden.
        return GameController._instance.healthTips.GetComponentsInChildren<Text>(true).Select(t => t.text).ToArray();
    }

    [Fact]
    public void WegameShowTipsActionFillsHealthTipsAndTheSdkEndsWithTheGame()
    {
        Start(ChannelType.Wegame);
        GameObject controller = Find("GameController");
        Assert.NotNull(controller.GetComponent<RailManager>());
        PostAction("kRailAntiAddictionActionShowTips", "Rest", "Play less", 3);
        // Title and content are joined by a blank line, and the button label counts down from
        // display_duration_seconds, here 3.
        Assert.Equal(new[] { "Rest\n\nPlay less", "确定 (3秒)" }, Tips());
        Host.Run(1);
        Assert.Equal("确定 (2秒)", Tips()[1]);
        // A click while the countdown still runs leaves the tips open.
        Do("click HealthTipsButton");
        Assert.NotNull(Find("HealthTips"));
        Host.Run(2);
        // After the full 3 s the label loses its countdown, and the next click closes the panel.
        Assert.Equal("确定", Tips()[1]);
        Do("click HealthTipsButton");
        Assert.Null(Find("HealthTips"));

        // One frame is stepped so that Destroy takes effect; an SDK event fired after that must
        // log nothing.
        Object.Destroy(controller);
        Host.Step();
        var logs = new List<string>();
        Application.LogCallback log = (m, s, t) => logs.Add(m);
        Application.logMessageReceived += log;
        rail_api.PostEvent(RAILEventID.kRailEventSystemStateChanged, new RailSystemStateChanged());
        // RailFireEvents dispatches the posted event directly, without stepping frames.
        rail_api.RailFireEvents();
        Application.logMessageReceived -= log;
        Assert.Empty(logs);
    }

    [Fact]
    public void WegameHaltActionQuits()
    {
        Start(ChannelType.Wegame);
        PostAction("kRailAntiAddictionActionHalt");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void AuditBuildShowsTipsOpensAllLevelsKeepsOneLanguageMutesItemsAndHides()
    {
        // The audit build is the first (Chinese) language's build, on an English system too.
        Start(ChannelType.Audit);
        // In the audit build the tips start with a five-second countdown, and a click before it
        // ends keeps them open.
        Assert.Equal("确定 (5秒)", TextOf("HealthTipsButtonText"));
        Do("click HealthTipsButton");
        Assert.NotNull(Find("HealthTips"));
        Host.Run(5);
        Do("click HealthTipsButton");
        Assert.Null(Find("HealthTips"));

        var item = new GameObject("item");
        SoundController._instance.PlaySound(Resources.Load<AudioClip>("Audio/bg0"), item);
        Assert.True(item.GetComponent<AudioSource>().isPlaying);
        // Item sounds still start playing but at volume 0.
        Assert.Equal(0, item.GetComponent<AudioSource>().volume);

        Do("click SettingBtn");
        SettingView view = Find("SettingView").GetComponent<SettingView>();
        // The language row and the unlock-all option are absent, and the dropdown offers one
        // language, so the right arrow leaves the index at 0.
        Assert.Null(Find("languageRow"));
        Assert.Null(Find("allLevelUnlocked"));
        Assert.Equal(new[] { "中文简体" }, GameEnum.GetDropContent());
        view.languageRightButton.onClick.Invoke();
        Assert.Equal(0, GameDataManager.GetLanguageIndex());
        Do("click settingCloseBtn");

        // The audit start is expected to set the unlock flag, so all ten cards are open and card
        // 10 loads scene 11.
        Assert.True(GlobalFunction.UnlockLevels);
        Do("click StartGameBtn");
        SelectGateItem[] cards = Find("Content").GetComponentsInChildren<SelectGateItem>();
        Assert.Equal(10, cards.Length);
        Assert.All(cards, c => Assert.False(c.lockObj.activeSelf));
        Do("click GateItem(Clone) 10");
        Assert.Equal(11, Host.ActiveScene);
    }

    [Fact]
    public void ChannelSetterTurnsOnOnlyWhatItsChannelLists()
    {
        Start(ChannelType.Wegame);
        GameObject on = new GameObject("on"), off = new GameObject("off"), holder = new GameObject("setter");
        on.SetActive(false);
        AudioSource onCom = on.AddComponent<AudioSource>(), offCom = off.AddComponent<AudioSource>();
        onCom.enabled = false;
        holder.SetActive(false);
        var setter = holder.AddComponent<ChannelSetter>();
        // channelInfos is private, so reflection fills it while the holder is inactive; activating
        // the holder afterwards makes the setter apply it.
        typeof(ChannelSetter).GetField("channelInfos", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(setter, new[]
        {
            new ChannelSetter.ChannelInfo { types = new[] { ChannelType.Wegame, ChannelType.Audit }, coms = new Behaviour[] { onCom }, gos = new[] { on } },
            new ChannelSetter.ChannelInfo { types = new[] { ChannelType.Steam }, coms = new Behaviour[] { offCom }, gos = new[] { off } },
        });
        // The current channel is Wegame, listed only in the first entry. Its object and component
        // turn on, and the Steam entry's, active before, are turned off.
        holder.SetActive(true);
        Assert.True(on.activeSelf && onCom.enabled);
        Assert.False(off.activeSelf || offCom.enabled);
    }
}
