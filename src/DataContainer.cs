/*
 * Keeps the player's saved progress and settings in one static GameData object and mirrors it to
 * data.json under Application.persistentDataPath. Load must run first: it reads the data through
 * Storage with CreateData as the default, writes it straight back, and tallies completed chapters
 * and found targets into static counters. The other members read or change that shared object. The
 * methods that change progress or language call Save at once, while the three setting properties
 * only change memory until a later Save. Chapters are numbered from 1 and map to
 * ChapterDatas[chapter - 1].
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using VelleNix;
using VelleNix.Script;

using Newtonsoft.Json;

using UnityEngine;

/// <summary>
/// One chapter's progress; TargetsStatus maps a target name to 1 once that target has been found.
/// </summary>
public class ChapterData {
    public bool IsCompleted;
    public bool IsFinished;
    public Dictionary<string, int> TargetsStatus;
}

/// <summary>
/// Root of the saved JSON; ChapterDatas holds one entry per chapter, in chapter order.
/// </summary>
public class GameData {
    public int LanguageIndex;
    public bool AudioToggle = true;
    public bool OpenMagnifier = true;
    public int MagnifierCount;
    public ChapterData[] ChapterDatas;
}


public static class GameDataManager {
    /// <summary>
    /// Null until Load runs; GetLanguageIndex is the only member that checks for that.
    /// </summary>
    private static GameData gameData;
    private static readonly string LocalPath = Path.Combine(Application.persistentDataPath, "data.json");
    /// <summary>
    /// Number of chapters with IsCompleted set, counted by Load.
    /// </summary>
    public static int currentLevel = 0;
    /// <summary>
    /// Targets with status 1 across all chapters, counted by Load.
    /// </summary>
    public static int findedTargetCount = 0;
    public static bool syncdata = false;
    /// <summary>
    /// Set by CreateData only when the DefaultData resource is missing and fresh data is built.
    /// </summary>
    public static bool newGame = false;
    public static readonly bool Restrict = false;

    /// <summary>
    /// 保存数据
    /// </summary>
    public static void Save() {
        Storage.Save(LocalPath, gameData);
    }

    /// <summary>
    /// 读取数据
    /// </summary>
    public static void Load() {
        // CreateData supplies the default GameData to Storage.Load.
        gameData = Storage.Load<GameData>(LocalPath, CreateData);
        // Writing back at once leaves data.json holding the loaded or freshly created data even if
        // nothing else saves this session.
        Save();
        // Adds to the static counters rather than resetting them; on a first Load, chapters 1 and
        // 2 completed with three targets at 1 give currentLevel 2 and findedTargetCount 3.
        foreach (var ChapterData in gameData.ChapterDatas) {
            if (ChapterData.IsCompleted) currentLevel++;
            foreach (var TargetStatus in ChapterData.TargetsStatus) {
                if (TargetStatus.Value == 1) findedTargetCount++;
            }
        }
    }

    private static GameData CreateData() {
        var Text = Resources.Load("DefaultData") as TextAsset;
        // Without the DefaultData text asset, ten empty chapters are built; each needs a non-null
        // TargetsStatus because Load and the reset methods iterate or clear it.
        if (Text == null) {
            newGame = true;
            var data = new GameData { ChapterDatas = new ChapterData[10], AudioToggle = true };
            for (int i = 0; i < data.ChapterDatas.Length; i++) {
                data.ChapterDatas[i] = new ChapterData { TargetsStatus = new Dictionary<string, int>() };
            }
            return data;
        }
        return JsonConvert.DeserializeObject<GameData>(Text.text);
    }

    /// <summary>
    /// 重置所有进度
    /// </summary>
    public static void ResetAll() {
        // Goes through the properties, so setting OpenMagnifier also emits OnMagnifierToggle;
        // LanguageIndex is left as it is.
        MagnifierCount = 0;
        OpenMagnifier = true;
        AudioToggle = true;
        foreach (var ChapterData in gameData.ChapterDatas) {
            ChapterData.IsCompleted = false;
            ChapterData.IsFinished = false;
            ChapterData.TargetsStatus.Clear();
        }
        Save();
    }

    /// <summary>
    /// 放大镜数量，上限为5
    /// </summary>
    public static int MagnifierCount {
        get { return gameData.MagnifierCount; }
        // Caps from above only: 7 stores 5, while -1 stores -1.
        set { gameData.MagnifierCount = Mathf.Min(5, value); }
    }
    /// <summary>
    /// 音效开关
    /// </summary>
    public static bool AudioToggle {
        get { return gameData.AudioToggle; }
        set { gameData.AudioToggle = value; }
    }
    /// <summary>
    /// 放大镜开关
    /// </summary>
    public static bool OpenMagnifier {
        get { return gameData.OpenMagnifier; }
        set { 
            gameData.OpenMagnifier = value;
            // Emits on every set, even when the value does not change.
            EventBus.Emit(EventBus.OnMagnifierToggle, value);
        }
    }

    public static void ResetChapter(int chapter) {
        var data = GetChapterData(chapter);
        data.IsCompleted = false;
        data.IsFinished = false;
        data.TargetsStatus.Clear();
        Save();
    }

    public static ChapterData GetChapterData(int chapter) {
        // Maps 1-based chapters to the array: with 10 chapters, 1 gives index 0, 10 gives index 9
        // and 11 returns null.
        if (chapter >= gameData.ChapterDatas.Length + 1)
            return null;
        return gameData.ChapterDatas[chapter - 1];
    }

    public static bool LevelUnlocked(int chapter) {
        // When Restrict is set, every chapter counts as unlocked.
        if (Restrict)
            return true;
        if (chapter < 1 || chapter >= gameData.ChapterDatas.Length + 1)
            return false;
        // Chapter 1 is open from the start; chapter n opens once chapter n - 1 is completed, e.g.
        // chapter 3 checks ChapterDatas[1].
        return chapter == 1 || gameData.ChapterDatas[chapter - 2].IsCompleted;
    }

    public static void SetFinded(int chapterId, string target) {
        var data = GetChapterData(chapterId);
        // Adds or overwrites, so marking the same target twice leaves one entry at 1; every call
        // saves to disk.
        if (data.TargetsStatus.ContainsKey(target)) {
            data.TargetsStatus[target] = 1;
        } else {
            data.TargetsStatus.Add(target, 1);
        }
        Save();
    }

    public static int Count(int chapter) {
        // Counts only entries whose status is 1 in the 1-based chapter.
        return gameData.ChapterDatas[chapter - 1].TargetsStatus.Count(v => v.Value == 1);
    }

    public static void SetLanguageIndex(int index) {
        gameData.LanguageIndex = index;
        Save();
    }

    public static int GetLanguageIndex() {
        // Returns 0 before Load has run.
        if (gameData == null)
            return 0;
        return gameData.LanguageIndex;
    }

}
