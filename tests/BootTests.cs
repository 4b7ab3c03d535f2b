/*
 * Drives the game's first boot and later restarts through the GameTest harness, then checks the
 * save file, the chosen language, the menu buttons and the init request to the server. Each test
 * begins with an emptied save folder, so Start() is a first launch and Restart() reuses that save
 * as a new process would. The server tests either open a one-shot HttpListener on a free loopback
 * port or point at a loopback address the test expects to fail. They then step frames until the
 * asynchronous result lands.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void FirstStartMakesASaveInTheSystemLanguageAndLabelsTheMenu()
    {
        // Set before Start(), since the first save is expected to take its language from the
        // system language.
        Host.SystemLanguage = SystemLanguage.Japanese;
        Start();
        // The save is read from disk under DataPath, which shows that Start() wrote the file.
        var save = JObject.Parse(File.ReadAllText(Path.Combine(DataPath, "data.json")));
        // A fresh save is expected to hold ten chapter entries, matching the ten chapters compared
        // with config.json below.
        Assert.Equal(10, ((JArray)save["ChapterDatas"]).Count);
        Assert.Equal((int)GameEnum.LanguageType.Japanese, (int)save["LanguageIndex"]);
        var config = JObject.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "config.json")));
        var chapters = GameController._instance.gameConfig.chapterDatas;
        for (int i = 0; i < 10; i++)
        {
            // Values are compared per chapter index, so a reordered or shorter chapter list in the
            // loaded config fails here.
            Assert.Equal((float)config["chapters"][i]["cameraMoveSpeed"], chapters[i].cameraMoveSpeed);
            Assert.Equal((float)config["chapters"][i]["cameraScaleSpeed"], chapters[i].cameraScaleSpeed);
        }
        // Switching language at runtime must relabel the menu already on screen; three buttons are
        // checked at once.
        GameController.ChangeLanguage(GameEnum.LanguageType.English);
        Assert.Equal(new[] { "Start", "Settings", "Quit" }, new[] { TextOf("startGameText"), TextOf("settingText"), TextOf("quitText") });
        GameController.ChangeLanguage(GameEnum.LanguageType.Chinese);
        Assert.Equal("开始游戏", TextOf("startGameText"));
    }

    [Fact]
    public void AnUnlistedSystemLanguageGivesEnglish()
    {
        // French is not one of the game's language types, so the English fallback is expected.
        Host.SystemLanguage = SystemLanguage.French;
        Start();
        Assert.Equal((int)GameEnum.LanguageType.English, GameDataManager.GetLanguageIndex());
        Assert.Equal("Start", TextOf("startGameText"));
    }

    [Fact]
    public void ALaterStartKeepsLanguageAndProgressAndANewVersionWipesProgressOnce()
    {
        Start();
        GameController.ChangeLanguage(GameEnum.LanguageType.German);
        GameDataManager.SetFinded(2, "target");
        // The system language changes before the restart, so the assert shows that the stored
        // choice outranks it.
        Host.SystemLanguage = SystemLanguage.Korean;
        Restart();
        Assert.Equal((int)GameEnum.LanguageType.German, GameDataManager.GetLanguageIndex());
        // One SetFinded call for chapter 2 gives a stored count of 1 after the restart.
        Assert.Equal(1, GameDataManager.Count(2));

        // Setting the stored version pref to 0 makes the next start treat the save as out of date:
        // progress is cleared and the language survives.
        PlayerPrefs.SetInt("version", 0);
        Restart();
        Assert.Equal(0, GameDataManager.Count(2));
        Assert.Equal((int)GameEnum.LanguageType.German, GameDataManager.GetLanguageIndex());
        GameDataManager.SetFinded(2, "target");
        // A further start without touching the pref keeps the newly found target, so the wipe
        // happens only once.
        Restart();
        Assert.Equal(1, GameDataManager.Count(2));
    }

    [Fact]
    public void MenuStartsSettingsAndQuits()
    {
        Start();
        Do("click StartGameBtn");
        Assert.Equal(1, Host.ActiveScene);
        var music = GameObject.Find("SoundController").GetComponent<AudioSource>();
        Assert.Equal("bg1", music.clip.name);
        Assert.True(music.isPlaying);

        // Restart returns to scene 0 on the same save, so the settings and quit buttons are
        // clicked on a fresh menu.
        Restart();
        Do("click SettingBtn");
        Assert.NotNull(Find("SettingView"));
        Do("click QuitBtn");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void StartAsksTheServerForInitData()
    {
        // Binding to port 0 lets the OS choose a free port. The listener stops at once so that
        // HttpListener can take that port.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        using (var server = new HttpListener())
        {
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            string path = null, appId = null, method = null;
            // The handler records what the game sent and answers with a result holding content
            // "hello", the shape the game is expected to read into initData.
            var answer = server.GetContextAsync().ContinueWith(t =>
            {
                path = t.Result.Request.Url.AbsolutePath;
                appId = t.Result.Request.Headers["X-Parse-Application-Id"];
                method = t.Result.Request.HttpMethod;
                byte[] body = System.Text.Encoding.UTF8.GetBytes("{\"result\":{\"content\":\"hello\"}}");
                t.Result.Response.OutputStream.Write(body, 0, body.Length);
                t.Result.Response.Close();
            });
            Start(server: "http://127.0.0.1:" + port);
            // The reply arrives on another thread, so frames are stepped with 10 ms sleeps, up to
            // about 5 s, until initData.content is set.
            for (int i = 0; i < 500 && GameController.initData.content == null; i++)
            {
                Host.Step();
                Thread.Sleep(10);
            }
            Assert.Equal("POST", method);
            // The path embeds the application id the game sent in the X-Parse-Application-Id
            // header, so the two must agree.
            Assert.Equal("/" + appId + "/parse/functions/GetInitData", path);
            Assert.Equal("hello", GameController.initData.content);
        }
    }

    [Fact]
    public void AFailedInitRequestIsLoggedAndTheGameGoesOn()
    {
        var logs = new System.Collections.Generic.List<string>();
        // This is the same loopback address the harness sets by default, and the request to it is
        // expected to fail.
        Start(server: "http://127.0.0.1:9");
        Application.logMessageReceived += (message, trace, type) => logs.Add(message);
        // A non-null stale value is planted so the loop can see the failed request reset content
        // to null.
        GameController.initData = new VelleNix.LORVAREL.Net.InitData("stale");
        for (int i = 0; i < 500 && GameController.initData.content != null; i++)
        {
            Host.Step();
            Thread.Sleep(10);
        }
        Assert.Null(GameController.initData.content);
        Assert.Contains(logs, l => l.Contains("connect"));
        // The menu must still work after the failed request.
        Do("click StartGameBtn");
        Assert.Equal(1, Host.ActiveScene);
    }
}
