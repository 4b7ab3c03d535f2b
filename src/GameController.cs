/*
 * At startup this code adds scene and view managers, loads saved data and wipes it when the stored
 * version number differs. It then picks a language and copies per-chapter camera speeds from the
 * "config" text resource into gameConfig. Next it requests init data from the server. Depending on
 * the channel flags, it shows health tips or attaches a rail manager, whose anti-addiction events
 * either show tips or quit the game. Static helpers use GlobalFunction.sceneId to find the chapter
 * index, to test whether a find-target is still open, and to choose the next scene. Another static
 * helper raycasts the UI under the pointer.
 */
using VelleNix;
using VelleNix.LORVAREL;
using VelleNix.LORVAREL.Net;
using VelleNix.Script;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using rail;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Awake sets this with no guard, so the last instance to wake wins. OnClickNext reads packType
    /// through it.
    /// </summary>
    public static GameController _instance;
    [System.ComponentModel.Description("打包类型，根据这个变量来控制每个平台的打包")]
    public PackType packType;
    [System.ComponentModel.Description("渠道类型")]
    public ChannelType channelType;
    public GameConfig gameConfig;

    static EventSystem eventsystem;
    static GraphicRaycaster RaycastInCanvas;
    public int timedown;
    [SerializeField]
    public HealthTips healthTips;
    [SerializeField]
    public int version;
    public static InitData initData;

    public void Awake()
    {
        _instance = this;
    }

    public float MoveSpeed { get; set; }

    // 远景移动速度
    public float FarSpeed { get; set; }

    RailManager _railManager = null;

    public void OnDestroy()
    {
        // The handler is attached only when Start added the rail manager for a Wegame channel, so
        // otherwise there is nothing to detach.
        if (!_railManager)
        {
            return;
        }
        else
        {
            _railManager.onRailEvent -= OnRailEvent;
        }
    }

    public void Start()
    {
       

        Init();
        // Init runs first so gameConfig and saved data are ready. OnInited receives the server
        // result later, when the coroutine calls back.
        StartCoroutine(ServerManager.GetInitData(OnInited));

        Debug.Log("Screen_Height--------------->" + Screen.height.ToString());
        Debug.Log("Screen_Width--------------->" + Screen.width.ToString());
 

        // channelType is a flags value, so several channels can apply at once. Audit shows the
        // health tips and unlocks levels through GlobalFunction.UnlockLevels.
        if (channelType.HasFlag(ChannelType.Audit))
        {
            healthTips.gameObject.SetActive(true);

            GlobalFunction.UnlockLevels = true;
        }
        if (channelType.HasFlag(ChannelType.Wegame))
        {
           
            // A RailManager is added only if none is held yet, and it is enabled in either case.
            if (!_railManager)
            {
                _railManager = gameObject.AddComponent<RailManager>();
            }
            _railManager.enabled = true;

            // The handler is subscribed here and removed again in OnDestroy.
            _railManager.onRailEvent += OnRailEvent;
        }
    }

    void OnRailEvent(RAILEventID id, EventBase data)
    {
        Debug.Log(string.Format("Event Recive{0} {1}", id, data));
        // Only the customized anti-addiction event is handled. Its payload is a JSON string parsed
        // into AntiData, and each action switches on its type name. "Show tips" shows the title
        // and content for the given number of seconds. "Halt" quits the application. Any other
        // name is ignored.
        if (RAILEventID.kRailEventCustomizeAntiAddictionActions == id)
        {
            var c = (RailCustomizeAntiAddictionActions)data;
            var info = JsonUtility.FromJson<AntiData>(c.anti_addiction_actions);
            foreach (var entry in info.actions)
            {
                switch (entry.action.type.namne)
                {
                    case "kRailAntiAddictionActionShowTips":
                        healthTips.Setup(entry.action.title + "\n\n" + entry.action.content, entry.action.display_duration_seconds);
                        break;
                    case "kRailAntiAddictionActionHalt":
                        Application.Quit();
                        break;
                }
            }
        }
    }

    void OnInited(InitResponesData data)
    {
        initData = data.result;
        // This repeats the copying done in Init after the server replies. The config chapters are
        // indexed by gameConfig's array length, so the config must hold at least that many
        // chapters.
        var dynamicConfigJson = Resources.Load<TextAsset>("config").text;
        var dynamicConfig = JsonUtility.FromJson<DynamicConfig>(dynamicConfigJson);
        var chapterDatas = dynamicConfig.chapters;
        for (int i = 0; i < gameConfig.chapterDatas.Length; i++)
        {
            gameConfig.chapterDatas[i].cameraMoveSpeed = chapterDatas[i].cameraMoveSpeed;
            gameConfig.chapterDatas[i].cameraScaleSpeed = chapterDatas[i].cameraScaleSpeed;
        }
    }

    public static void ChangeLanguage(GameEnum.LanguageType type)
    {
        // This stores the index, refreshes the button texts, then emits OnLanguageChanged with the
        // index read back from storage.
        GameDataManager.SetLanguageIndex((int)type);
        BtnTextManager.ChangeBtnTextLanguage();
        EventBus.Emit<int>(EventBus.OnLanguageChanged, GameDataManager.GetLanguageIndex());
    }
    public void Init()
    {
        this.gameObject.AddComponent<SceneController>();
        this.gameObject.AddComponent<ViewManager>();
        GameDataManager.Load();


        // If the "version" key is missing or holds a different number, the new number is saved
        // before ResetAll clears all game data.
        if (!PlayerPrefs.HasKey("version") || PlayerPrefs.GetInt("version") != version)
        {
            PlayerPrefs.SetInt("version", version);
            PlayerPrefs.Save();

            GameDataManager.ResetAll();
        }

        // The saved language is kept unless GameDataManager.newGame is set, in which case the
        // system language picks it. Chinese and ChineseSimplified both map to Chinese, and
        // unlisted languages fall back to English.
        GameEnum.LanguageType type = (GameEnum.LanguageType)GameDataManager.GetLanguageIndex();

        if (GameDataManager.newGame)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    {
                        type = GameEnum.LanguageType.Chinese;
                        break;
                    }
                case SystemLanguage.ChineseTraditional:
                    {
                        type = GameEnum.LanguageType.ChineseTraditional;
                        break;
                    }
                case SystemLanguage.English:
                    {
                        type = GameEnum.LanguageType.English;
                        break;
                    }
                case SystemLanguage.Japanese:
                    {
                        type = GameEnum.LanguageType.Japanese;
                        break;
                    }
                case SystemLanguage.Korean:
                    {
                        type = GameEnum.LanguageType.Korea;
                        break;
                    }
                case SystemLanguage.German:
                    {
                        type = GameEnum.LanguageType.German;
                        break;
                    }
                case SystemLanguage.Italian:
                    {
                        type = GameEnum.LanguageType.Italian;
                        break;
                    }
                case SystemLanguage.Spanish:
                    {
                        type = GameEnum.LanguageType.Spanish;
                        break;
                    }
                default:
                    {
                        type = GameEnum.LanguageType.English;
                        break;
                    }
            }

        }
        var dynamicConfigJson = Resources.Load<TextAsset>("config").text;
        var dynamicConfig = JsonUtility.FromJson<DynamicConfig>(dynamicConfigJson);
        var chapterDatas = dynamicConfig.chapters;
        for (int i = 0; i < gameConfig.chapterDatas.Length; i++)
        {
            gameConfig.chapterDatas[i].cameraMoveSpeed = chapterDatas[i].cameraMoveSpeed;
            gameConfig.chapterDatas[i].cameraScaleSpeed = chapterDatas[i].cameraScaleSpeed;
        }
        // An Audit build offers only the first language, so it always takes Chinese.
        if (channelType.HasFlag(ChannelType.Audit))
        {
            type = GameEnum.LanguageType.Chinese;
        }
        ChangeLanguage(type);

    }

    /// <summary>
    /// Scene indices are offset by one from chapter indices: sceneId 3 gives chapter 2.
    /// </summary>
    public static int ChapterId()
    {
        return GlobalFunction.sceneId - 1;
    }

    void Update()
    {
 
    }

    /// <summary>
    /// Each call looks up "Canvas" and raycasts the current mouse position against its
    /// GraphicRaycaster. It returns true when any UI graphic is hit.
    /// </summary>
    public static bool CheckGuiRaycastObjects()
    {
        RaycastInCanvas = (GameObject.Find("Canvas").GetComponent<UnityEngine.UI.GraphicRaycaster>());
        PointerEventData eventData = new PointerEventData(eventsystem);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;

        List<RaycastResult> list = new List<RaycastResult>();
        RaycastInCanvas.Raycast(eventData, list);
        return list.Count > 0;
    }
    /// <summary>
    /// These structs mirror the anti-addiction JSON for JsonUtility, so the field names, including
    /// namne, must match the JSON keys.
    /// </summary>
    public struct AntiData
    {
        public ActionData[] actions;

        [System.Serializable]
        public struct ActionData
        {
            public Action action;

            [System.Serializable]
            public struct Action
            {
                public TypeInfo type;
                public string title;
                public string content;
                public int display_duration_seconds;
                [System.Serializable]
                public struct TypeInfo
                {
                    public string id;
                    public string namne;
                }
            }
        }
    }

    /// <summary>
    /// Each call reloads the find-target cache and replaces the controller's dictionary, then
    /// searches the current chapter's targets for the name. It returns status == 0 when a saved
    /// status exists. It returns true when the name is absent or has no saved status.
    /// </summary>
    public static bool IsTaskObjectNotFinded(string taskObjectName)
    {
        var findTargetCache = Resources.Load<FindTargetCache>("DataAssets/FindTarget");
        FindTargetController.instance.dataDic = findTargetCache.DataDic();

        for (int i = 0; i < FindTargetController.instance.dataDic[ChapterId()].Count; i++)
        {
            int status;

            if (taskObjectName == FindTargetController.instance.dataDic[ChapterId()][i].iconId)
            {
                if (GameDataManager.GetChapterData(ChapterId()).TargetsStatus.TryGetValue(taskObjectName, out status))
                {
                    return (status == 0);
                }
            }
        }

        return true;
    }

    //解锁下一关

    public static bool CanGotoNextChapter(int chapter)
    {
        // A chapter of 10 or more never advances. Below that, the result depends on whether
        // chapter + 1 is unlocked.
        return (chapter < 10) && GameDataManager.LevelUnlocked(chapter + 1);
    }

    //换场景
    public static void OnClickNext()
    {
        // ChapterId() + 2 equals sceneId + 1, the scene after the current one. Example: with
        // packType First3, sceneId 3 gives chapter 2 and loads scene 4. sceneId 4 gives chapter 3,
        // which is not below 3, so scene 0 is loaded.
        int maxChapters = 10;
        if (_instance.packType == PackType.First3)
        {
            maxChapters = 3;
        }
        else if (_instance.packType == PackType.First4)
        {
            maxChapters = 4;
        }

        if (ChapterId() < maxChapters)
        {
            SceneController._instance.ChangeScene(ChapterId() + 2);
        }
        else
        {
            SceneController._instance.ChangeScene(0);
        }



    }
}
