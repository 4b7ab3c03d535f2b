/*
 * Drives the settings view through Do commands on named controls and reads labels back with
 * TextOf. The tests check that each control changes its label, a global setting or saved data, and
 * that saved choices survive Restart. They also check that the language arrows wrap, and that a
 * reset asks first, clearing every chapter from the menu but only the current one inside a
 * chapter.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{
    static SettingView OpenSettings()
    {
        // Opens the view through the menu's settings button and returns its SettingView.
        Do("click SettingBtn");
        return Find("SettingView").GetComponent<SettingView>();
    }

    /// <summary>
    /// A name counts as active only when Find returns an object for it.
    /// </summary>
    static bool Active(string name) { return Find(name) != null; }

    [Fact]
    public void TheMenuOpensSettingsWhoseControlsAreKept()
    {
        Start();
        SettingView view = OpenSettings();
        Assert.Equal(new[] { "Settings", "Language", "English", "Windowed", "Easy mode", "Reset game" },
            new[] { TextOf("settingTitleText"), TextOf("languageText"), TextOf("languageLabel"), TextOf("windowModeText"), TextOf("gameModeText"), TextOf("resetText") });
        // The resolution dropdown is expected to offer three options.
        Assert.Equal(3, view.resolution.options.Count);

        Do("click audioToggle");
        Do("click toggleGameMode");
        Do("click allLevelUnlocked");
        Do("click toggleWindowMode");
        // Together with the window toggle, option 0 is expected to leave a full-screen, 1280-wide
        // screen.
        Do("set resolution 0");
        Do("set soundBgSlider 0.3");
        Do("set soundItemSlider 0.4");
        Assert.Equal("Hard mode", TextOf("gameModeText"));
        Assert.Equal("Full screen", TextOf("windowModeText"));
        Assert.Equal("switch_off", Find("toggleWindowMode").GetComponent<Image>().sprite.name);
        Assert.True(GlobalFunction.UnlockLevels);
        Assert.True(Screen.fullScreen);
        Assert.Equal(1280, Screen.width);
        // The background slider sets both the SoundController's AudioSource volume and the global
        // background volume.
        Assert.Equal(0.3f, Find("SoundController").GetComponent<AudioSource>().volume, 3);
        Assert.Equal(0.3f, GlobalFunction.soundBgVolume, 3);
        Assert.Equal(0.4f, GlobalFunction.soundItemVolume, 3);

        // The credits dialog shows content only, with neither confirm nor cancel.
        Do("click productorBtn");
        Assert.Equal("Production team", TextOf("titleText"));
        Assert.Equal("Xiaobai, Aqing, Tuanzi, Mumu", TextOf("contentText"));
        Assert.False(Active("confirmBtn") || Active("cancelBtn"));
        Do("click closeBtn");
        Assert.False(Active("ToolTipView"));
        Do("click settingCloseBtn");
        Assert.False(Active("SettingView"));

        // The audio toggle off, the magnifier flag off and the Hard mode label are all expected to
        // survive Restart.
        Restart();
        Assert.False(GameDataManager.AudioToggle);
        Assert.False(GameDataManager.OpenMagnifier);
        view = OpenSettings();
        Assert.False(view.audioToggle.isOn);
        Assert.Equal("Hard mode", TextOf("gameModeText"));
    }

    /// <summary>
    /// English is index 1. Left goes to 0, and left again wraps to 7. Two rights then go from 7 to
    /// 0 to 1, and every listed label follows.
    /// </summary>
    [Fact]
    public void LanguageButtonsWrapAndRelabelEverything()
    {
        Start();
        OpenSettings();
        Do("click languageLeftButton");
        Assert.Equal(0, GameDataManager.GetLanguageIndex());
        Assert.Equal(new[] { "中文简体", "开始游戏", "设 置", "窗口模式", "重置游戏" },
            new[] { TextOf("languageLabel"), TextOf("startGameText"), TextOf("settingTitleText"), TextOf("windowModeText"), TextOf("resetText") });
        Do("click languageLeftButton");
        Assert.Equal(7, GameDataManager.GetLanguageIndex());
        Assert.Equal("中文繁体", TextOf("languageLabel"));
        Do("click languageRightButton");
        Do("click languageRightButton");
        Assert.Equal(1, GameDataManager.GetLanguageIndex());
        Assert.Equal(new[] { "English", "Start", "Settings", "Windowed", "Reset game" },
            new[] { TextOf("languageLabel"), TextOf("startGameText"), TextOf("settingTitleText"), TextOf("windowModeText"), TextOf("resetText") });
    }

    [Fact]
    public void ResetAllAsksThenClearsAllProgressWithANotice()
    {
        Start();
        GameDataManager.SetFinded(2, "target");
        OpenSettings();
        Do("click resetBtn");
        Assert.Equal(new[] { "Reset all areas", "Yes", "Cancel" }, new[] { TextOf("contentText"), TextOf("sureText"), TextOf("cancelText") });
        // Clicking the credits button while the reset dialog is open leaves its text unchanged.
        Do("click productorBtn");
        Assert.Equal("Reset all areas", TextOf("contentText"));
        // Confirming closes the dialog, shows a notice that is gone after a second, and clears
        // chapter 2's count.
        Do("click confirmBtn");
        Assert.False(Active("ToolTipView"));
        Assert.Equal("The game has been reset", TextOf("tip"));
        Assert.Equal(0, GameDataManager.Count(2));
        Do("wait 1");
        Assert.False(Active("ShowTipView"));
    }

    [Fact]
    public void ResetInAChapterClearsOnlyThatChapter()
    {
        Start();
        GameDataManager.SetFinded(1, "target");
        GameDataManager.SetFinded(2, "target");
        EnterChapter(1);
        // Inside a chapter the view is shown directly through ViewManager, one step at a time. The
        // dialog text names only this area, and only chapter 1's count is cleared, leaving chapter
        // 2 at 1.
        Host.Step();
        ViewManager._instance.Show("SettingView", null);
        Host.Step();
        Do("click resetBtn");
        Assert.Equal("Reset this area only", TextOf("contentText"));
        Do("click confirmBtn");
        Assert.Equal("The game has been reset", TextOf("tip"));
        Assert.Equal(new[] { 0, 1 }, new[] { GameDataManager.Count(1), GameDataManager.Count(2) });
    }

    [Fact]
    public void CancellingAResetKeepsProgress()
    {
        Start();
        GameDataManager.SetFinded(2, "target");
        OpenSettings();
        Do("click resetBtn");
        // Cancel closes the dialog without a notice and keeps chapter 2's count.
        Do("click cancelBtn");
        Assert.False(Active("ToolTipView") || Active("ShowTipView"));
        Assert.Equal(1, GameDataManager.Count(2));
    }
}
