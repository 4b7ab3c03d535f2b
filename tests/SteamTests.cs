/*
 * Runs the game under the Steam channel and checks the Steam stats, achievements and log lines it
 * produces. Each test starts the game, lets the host run, then drives it through UI commands or
 * direct controller calls. The logs collected from the constructor support the assertions on log
 * text. Stat and Achieved read the current Steam values, and Frames steps the host twice so that
 * pending changes become visible before they are checked.
 */
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using VelleNix.Controller;
using Xunit;

public class SteamTests : GameTest
{
    readonly List<string> logs = new List<string>();

    public SteamTests()
    {
        // Records the text of every Unity log message from construction on, so that tests can
        // assert on what Steam code logged.
        Application.logMessageReceived += (text, trace, type) => logs.Add(text);
    }

    /// <summary>
    /// The success result of the Steam call is ignored, so a stat that cannot be read returns 0.
    /// </summary>
    static int Stat(string name) { int value; SteamUserStats.GetStat(name, out value); return value; }

    static bool Achieved(string name) { bool value; SteamUserStats.GetAchievement(name, out value); return value; }

    static void Frames() { Host.Step(); Host.Step(); }

    [Fact]
    public void ASteamBuildReadsStatsRanksTheScoreAndCountsFindsAndLevels()
    {
        Start(ChannelType.Steam);
        Host.Run(0.5f);
        Assert.Contains("Received stats and achievements from Steam\n", logs);
        Assert.Contains(logs, l => l.StartsWith("成功上传价值数据：100"));
        Assert.Contains("排行榜数据量：1", logs);
        string entry = logs.Single(l => l.StartsWith("用户ID："));
        Assert.Contains("用户分数100用户排名1", entry);
        // The user id lies between the fixed 5-character prefix and the score label, for example
        // "ID12345score..." gives 12345.
        ulong user = ulong.Parse(entry.Substring(5, entry.IndexOf("用户分数") - 5));
        Assert.EndsWith("  " + SteamFriends.GetFriendPersonaName(new CSteamID(user)), entry);

        Do("click StartGameBtn");
        Do("click GateItem(Clone) 1");
        Do("wait 2");
        Do("click key");
        Assert.Equal(1, Stat("FindedTargetCount"));
        Assert.False(Achieved("LEVEL1"));
        FindTargetController.instance.SetTargetFinded("cup");
        FindTargetController.instance.SetTargetFinded("feather");
        Frames();
        Assert.Equal(3, Stat("FindedTargetCount"));
        Assert.Equal(1, Stat("CurrentLevel"));
        Assert.True(Achieved("LEVEL1"));
        Host.Step();
        Assert.Contains("Achievement 'LEVEL1' unlocked!", logs);
    }

    [Fact]
    public void EachThresholdUnlocksItsAchievementOnceAndResetZeroesTheCounts()
    {
        Start(ChannelType.Steam);
        Host.Run(0.5f);
        var counts = new Dictionary<EClientGameState, int>();
        // Both counters keep their totals across thresholds, so reaching FIND_50 after FIND_20
        // only takes 30 more changes.
        foreach (var step in new[] { 20, 50, 100, 150, 200, 300 }.Select(n => (EClientGameState.FindedTargetCount, "FIND_", n))
            .Concat(new[] { 1, 8, 10 }.Select(n => (EClientGameState.CurrentLevel, "LEVEL", n))))
        {
            counts.TryGetValue(step.Item1, out int count);
            // Brings the count to one below the threshold, so the next change is the one that must
            // unlock the achievement.
            for (; count < step.Item3 - 1; count++)
                SteamController.Ins.OnGameStateChange(step.Item1);
            Frames();
            Assert.False(Achieved(step.Item2 + step.Item3));
            SteamController.Ins.OnGameStateChange(step.Item1);
            counts[step.Item1] = count + 1;
            Frames();
            Assert.True(Achieved(step.Item2 + step.Item3));
        }
        Assert.Equal(300, Stat("FindedTargetCount"));
        Assert.Equal(10, Stat("CurrentLevel"));
        // Expects 9 unlock log lines, six FIND thresholds plus three LEVEL thresholds, so no
        // achievement is logged twice.
        Assert.Equal(9, logs.Count(l => l.StartsWith("Achievement '")));

        Do("click SettingBtn");
        Do("click resetBtn");
        Do("click cancelBtn");
        Assert.Equal(300, Stat("FindedTargetCount"));
        Do("click resetBtn");
        Do("click confirmBtn");
        Assert.Equal(0, Stat("FindedTargetCount"));
        Assert.Equal(0, Stat("CurrentLevel"));
        // Reset zeroes the stats but does not clear achievements that were already unlocked.
        Assert.True(Achieved("FIND_300"));
    }

    [Fact]
    public void TheSavedCountsArePushedOnceOnTheFirstFrames()
    {
        Start();
        for (int i = 0; i < 21; i++)
            GameDataManager.SetFinded(3, "t" + i);
        GameDataManager.GetChapterData(2).IsCompleted = true;
        GameDataManager.Save();
        Restart(ChannelType.Steam);
        Host.Run(0.5f);
        Assert.Equal(21, Stat("FindedTargetCount"));
        Assert.Equal(1, Stat("CurrentLevel"));
        Assert.True(Achieved("FIND_20") && Achieved("LEVEL1"));
        // Raising the count after the first frames must not trigger another push, so both the stat
        // and FIND_50 stay unchanged.
        GameDataManager.findedTargetCount = 60;
        Host.Run(0.2f);
        Assert.Equal(21, Stat("FindedTargetCount"));
        Assert.False(Achieved("FIND_50"));
    }
}
