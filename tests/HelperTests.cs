/*
 * Exercises the game's frame-free helpers directly: the EventBus, time and number formatting,
 * GameTools geometry and reflection, array and random extensions, JSON storage, path joining,
 * directory copying and Observerable. Each assertion pins a specific input to the output the
 * helper returns, so the tests read as worked examples of each helper's rules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameScripts.Tools;
using UnityEngine;
using VelleNix;
using VelleNix.LORVAREL;
using VelleNix.Script;
using VelleNix.Tools;
using Xunit;

// The helpers that need no frames.
public class HelperTests : GameTest
{
    [Fact]
    public void EventBusCallsHandlersByNameAndSignature()
    {
        var got = new List<string>();
        Action<int> a = v => got.Add("a" + v);
        Action b = () => got.Add("b");
        // Registering the same handler twice adds it twice, so one emit gives two a1 entries.
        EventBus.On<int>("HelperTests", a);
        EventBus.On<int>("HelperTests", a);
        EventBus.Emit<int>("HelperTests", 1);
        // A string emit under the same name reaches no int handler, because handlers match on type
        // as well as name.
        EventBus.Emit<string>("HelperTests", "x");
        // Off removes one registration only, so a2 still appears once.
        EventBus.Off<int>("HelperTests", a);
        EventBus.Emit<int>("HelperTests", 2);
        EventBus.On("HelperTests", b);
        // An int emit does not reach the parameterless b. After RemoveEventHandles nothing fires.
        EventBus.Emit<int>("HelperTests", 3);
        EventBus.Emit("HelperTests");
        EventBus.RemoveEventHandles("HelperTests");
        EventBus.Emit("HelperTests");
        Assert.Equal(new[] { "a1", "a1", "a2", "b" }, got);
    }

    [Fact]
    public void FormatTimeUsesMinutesThenHours()
    {
        // Under an hour the format is mm:ss. 3725 s is 1 h 2 min 5 s, so an hours field is added.
        Assert.Equal("00:05", VelleNix.LORVAREL.Time.FormatTime(5));
        Assert.Equal("01:15", VelleNix.LORVAREL.Time.FormatTime(75));
        Assert.Equal("01:02:05", VelleNix.LORVAREL.Time.FormatTime(3725));
    }

    struct Pos { public int x; public int y; }
    class Src { public int x = 4; public int y = 5; }

    [Fact]
    public void GameToolsGiveWhatTheirCodeSays()
    {
        var rt = new GameObject("R", typeof(RectTransform)).GetComponent<RectTransform>();
        rt.position = new Vector3(100, 100, 0);
        rt.sizeDelta = new Vector2(50, 50);
        // The rect is 50 by 50, centred on (100, 100), and spans 75 to 125 on each axis. So (120,
        // 80) is inside, and x = 130 is outside.
        Assert.True(GameTools.RectangleContainsScreenPoint(new Vector2(120, 80), rt));
        Assert.False(GameTools.RectangleContainsScreenPoint(new Vector2(130, 100), rt));
        Assert.Equal(8, GameTools.GetEnumCount<GameEnum.LanguageType>());
        Assert.Equal("Configs/LanguageCache", GameTools.GetCustomAttribute<CreateAssetMenuAttribute>(typeof(LanguageCache)).menuName);
        Assert.Null(GameTools.GetCustomAttribute<CreateAssetMenuAttribute>(typeof(GameTools)));
        // The diagonals of the 2 by 2 square cross at (1, 1). The second pair does not meet within
        // the segments, and zero is returned.
        Assert.Equal(new Vector2(1, 1), GameTools.GetSegmentsCross(new Vector2(0, 0), new Vector2(2, 2), new Vector2(0, 2), new Vector2(2, 0)));
        Assert.Equal(Vector2.zero, GameTools.GetSegmentsCross(new Vector2(0, 0), new Vector2(1, 1), new Vector2(3, 0), new Vector2(0, 3)));
        var s = new Src();
        var d = new Pos();
        // Fields named in the list are skipped: x is copied, and y keeps its default of 0.
        GameTools.CopyFields(ref s, ref d, new[] { "y" });
        Assert.Equal(4, d.x);
        Assert.Equal(0, d.y);
        // 100000 stays plain, 5000000 shows as 5000.00k, 25000000 uses m and 1500000000 uses b,
        // each with two decimals.
        Assert.Equal("100000", GameTools.FormatNumber(100000));
        Assert.Equal("5000.00k", GameTools.FormatNumber(5000000));
        Assert.Equal("25.00m", GameTools.FormatNumber(25000000));
        Assert.Equal("1.50b", GameTools.FormatNumber(1500000000));
        Assert.Equal("**", GameTools.FormatSymbol("*", 2));
        // A negative count gives an empty string.
        Assert.Equal("", GameTools.FormatSymbol("*", -1));
    }

    [Fact]
    public void ArrayToolsGiveWhatTheirCodeSays()
    {
        // NewIntArray(3, 5) gives three values counting up from 5.
        Assert.Equal(new[] { 5, 6, 7 }, ArrayTools.NewIntArray(3, 5));
        int[] src = ArrayTools.NewIntArray(10);
        // Shuffle returns a new array and leaves the source unchanged. With a count it returns
        // that many, and asking for 20 of 10 still yields the 10 distinct values.
        int[] shuffled = src.Shuffle();
        Assert.Equal(ArrayTools.NewIntArray(10), src);
        Assert.NotEqual(src, shuffled);
        Assert.Equal(src, shuffled.OrderBy(v => v));
        Assert.Equal(3, src.Shuffle(3).Length);
        Assert.Equal(10, src.ToList().Shuffle(20).Distinct().Count());
        // Random on an empty array gives the default 0, and two calls with the same seed of 7
        // agree.
        Assert.Equal(0, new int[0].Random());
        var list = src.ToList();
        Assert.Equal(list.Random(7), list.Random(7));
        var words = new[] { "b1", "a1", "b2", "a2" };
        // The comparison looks at first letters only, and a1 before a2 and b1 before b2 keep their
        // order, so this sort is stable.
        words.Sort((x, y) => x[0] - y[0]);
        Assert.Equal(new[] { "a1", "a2", "b1", "b2" }, words);
        // FilterSame keeps the first item of each group the predicate calls equal, so a2 drops out
        // as a match for a.
        Assert.Equal(new[] { "a", "b" }, new List<string> { "a", "b", "a2" }.FilterSame((x, y) => x[0] == y[0]));
        Assert.Equal(-1, words.FindIndex(w => w == "c"));
        Assert.Equal("b1", words.Find(w => w[0] == 'b'));
        // SplitByInt groups by key in first-seen order: the odd values 1 and 3, then the even 2.
        Assert.Equal(new[] { new[] { 1, 3 }, new[] { 2 } }, new[] { 1, 2, 3 }.SplitByInt(v => v % 2).Select(g => g.ToArray()));
        Func<int[]> same = ArrayTools.Create(1, 2), fresh = ArrayTools.Create<int>(2);
        // Create with values returns the same array on each call, while Create with a length
        // builds a fresh one each time.
        Assert.Same(same(), same());
        Assert.NotSame(fresh(), fresh());
    }

    [Fact]
    public void RandomToolsPickByWeightAndNeverAZeroWeight()
    {
        var weights = new[] { new WeightClass(0), new WeightClass(3), new WeightClass(0), new WeightClass(1) };
        // Zero weights are never picked. With weights 3 and 1, index 1 should win about 300 of 400
        // draws, checked within 250 to 350.
        var picks = Enumerable.Range(0, 400).Select(_ => weights.RandomByIndexWeight()).ToList();
        Assert.Equal(new[] { 1, 3 }, picks.Distinct().OrderBy(i => i));
        Assert.InRange(picks.Count(i => i == 1), 250, 350);
        Assert.NotEqual(0, weights.RandomByWeight().Weight);
        Assert.DoesNotContain(1, Enumerable.Range(0, 100).Select(_ => new[] { 2, 0, 8 }.RandomIndexByWeight()));
        // All-zero weights give -1.
        Assert.Equal(-1, new[] { new WeightClass(0) }.RandomByIndexWeight());
        Assert.Equal(-1, new[] { 0, 0 }.RandomIndexByWeight());
        // RandomNumbers(10, 4) returns four distinct values already sorted. With 2 to choose from
        // and 4 asked, the result is 0, 1 and then zeros.
        int[] numbers = RandomTools.RandomNumbers(10, 4);
        Assert.Equal(numbers.Distinct().OrderBy(i => i), numbers);
        Assert.Equal(new[] { 0, 1, 0, 0 }, RandomTools.RandomNumbers(2, 4));
        // 0 gives false and 100 gives true.
        Assert.False(RandomTools.RandomBool(0));
        Assert.True(RandomTools.RandomBool(100));
        var area = new GameObject("Area").AddComponent<BoxCollider2D>();
        area.transform.position = new Vector3(500, 500, 0);
        area.offset = new Vector2(10, 0);
        area.size = new Vector2(4, 2);
        // The box is 4 by 2 and centred on its offset (10, 0). The point is checked against that
        // local box, without the transform's (500, 500).
        Vector2 p = RandomTools.RandomPoint(area);
        Assert.InRange(p.x, 8, 12);
        Assert.InRange(p.y, -1, 1);
    }

    [Fact]
    public void StorageSavesJsonAndLoadsTheDefaultOnlyWhenMissing()
    {
        Directory.CreateDirectory(DataPath);
        string path = Path.Combine(DataPath, "s.json");
        // A missing file yields the factory's value. After Save the file holds compact JSON, and
        // Load reads it back.
        Assert.Equal(7, Storage.Load(path, () => 7));
        Storage.Save(path, new Dictionary<string, int> { { "a", 1 } });
        Assert.Equal("{\"a\":1}", File.ReadAllText(path));
        Assert.Equal(1, Storage.Load(path, () => new Dictionary<string, int>())["a"]);
    }

    [Fact]
    public void PathMgrJoinsUnderTheBaseDirectory()
    {
        Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "a.json"), PathMgr.GetDataPath(PathMgr.config, "a.json"));
        // A rooted later segment replaces the earlier ones, giving /x/y.
        Assert.Equal("/x/y", PathMgr.GetDataPath("a", "/x", "y"));
    }

    [Fact]
    public void DirectoryToolsCopyTheFolderUnderItsNameWithTheFilter()
    {
        string src = Path.Combine(DataPath, "src"), dst = Path.Combine(DataPath, "out");
        Directory.CreateDirectory(Path.Combine(src, "Sub"));
        Directory.CreateDirectory(Path.Combine(dst, "src", "Sub"));
        File.WriteAllText(Path.Combine(src, "Sub", "a.txt"), "new");
        File.WriteAllText(Path.Combine(src, "b.log"), "log");
        File.WriteAllText(Path.Combine(dst, "src", "Sub", "a.txt"), "old");
        // Copy places the source under its own folder name in the destination, overwrites existing
        // files and skips files the filter rejects.
        DirectoryTools.Copy(src, dst, f => !f.EndsWith(".log"));
        Assert.Equal("new", File.ReadAllText(Path.Combine(dst, "src", "Sub", "a.txt")));
        Assert.False(File.Exists(Path.Combine(dst, "src", "b.log")));
    }

    [Fact]
    public void ObserverableSendsNewAndOldOnEverySet()
    {
        var o = new Observerable<int>(3);
        var got = new List<string>();
        Action<int, int> a = (v, old) => got.Add("a" + v + old), b = (v, old) => got.Add("b" + v + old);
        o.On(a);
        o.On(b);
        // Each On calls every registered handler with the current value as both new and old, which
        // is why a33 appears twice. Each set calls every handler with new and old, even when the
        // value is unchanged (b55).
        o.Value = 5;
        o.Off(a);
        o.Value = 5;
        Assert.Equal(new[] { "a33", "a33", "b33", "a53", "b53", "b55" }, got);
    }
}
