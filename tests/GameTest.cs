using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each test starts from Host.Reset() with an emptied persistent-data folder (one a test run: the
/// game keeps its save path for the life of the process), and the game's static state as a new
/// process has it.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    protected GameTest()
    {
        Host.Reset();
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        Directory.CreateDirectory(DataPath);
        Host.PersistentDataPath = DataPath;
        Host.SystemLanguage = SystemLanguage.English;
        ClearStatics();
    }

    public void Dispose()
    {
        Host.Reset();
    }

    static void ClearStatics()
    {
        GameDataManager.currentLevel = 0;
        GameDataManager.findedTargetCount = 0;
        GameDataManager.newGame = false;
        GameDataManager.syncdata = false;
        GlobalFunction.sceneId = 0;
        GlobalFunction.soundBgVolume = 1;
        GlobalFunction.soundItemVolume = 1;
        GlobalFunction.UnlockLevels = false;
        SelectGateView.isItemDrag = false;
        VelleNix.LORVAREL.Net.ServerManager.serverUrl = "http://127.0.0.1:9";
    }

    /// <summary>Starts the game at scene 0 as the example does.</summary>
    protected static void Start(ChannelType channel = 0, PackType pack = PackType.Default, string server = null)
    {
        Scenes.Start(new Options { Channel = channel, Pack = pack, Server = server });
    }

    /// <summary>Quits and starts again on the same save, as a new process would.</summary>
    protected void Restart(ChannelType channel = 0, PackType pack = PackType.Default)
    {
        SystemLanguage? language = Host.SystemLanguage;
        Host.Reset();
        Host.PersistentDataPath = DataPath;
        Host.SystemLanguage = language;
        ClearStatics();
        Start(channel, pack);
    }

    /// <summary>Opens a chapter through the loading scene, as a level card does.</summary>
    protected static void EnterChapter(int chapter)
    {
        SceneController._instance.ChangeScene(chapter + 1);
        Host.Run(1);
    }

    protected static void Do(string command) { Program.Execute(command); }

    protected static GameObject Find(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
    }

    protected static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }
}
