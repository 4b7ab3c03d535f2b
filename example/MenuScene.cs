/*
 * Builds scene 0. It makes a canvas and a GameController root, with the health-tips panel on a
 * canvas of its own under that root. It also adds a SoundController with two background clips and
 * the login menu's buttons and panels, then calls MenuExtras for any pack-specific panel. The
 * launch Options set the controller's pack and channel, and a Steam channel adds a
 * SteamController. Set and Persistent do the wiring an inspector would: Set writes a field by
 * reflection, and Persistent swaps an event's persistent calls for a single call.
 */
using UnityEngine;
using UnityEngine.UI;
using VelleNix.Controller;
using VelleNix.LORVAREL;

namespace Example
{
    public static partial class Scenes
    {
        // Scene 0: the game's controllers and the main menu.
        static void MainMenu()
        {
            Transform canvas = Canvas();
            var controller = Node("GameController", null).AddComponent<GameController>();

            // The tips are kept with the GameController, on a canvas of their own.
            GameObject tips = Ui<Image>("HealthTips", Canvas("HealthTipsCanvas", controller.transform), 0, 0, 900, 600).gameObject;
            // The panel starts inactive; GameController only receives a reference to its
            // HealthTips below.
            tips.SetActive(false);
            var healthTips = tips.AddComponent<HealthTips>();
            Set(healthTips, "countDownTime", 5);
            Set(healthTips, "textContent", Label("HealthTipsContent", tips.transform, 0, 80,
                "健康游戏忠告\n抵制不良游戏，拒绝盗版游戏。注意自我保护，谨防受骗上当。\n适度游戏益脑，沉迷游戏伤身。合理安排时间，享受健康生活。"));
            Button sure = Btn("HealthTipsButton", tips.transform, 0, -220);
            Set(healthTips, "btnSure", sure);
            Set(healthTips, "textOnBtn", Label("HealthTipsButtonText", sure.transform, 0, 0));

            controller.packType = Options.Pack;
            controller.channelType = Options.Channel;
            controller.version = 1;
            controller.gameConfig = Resources.Load<GameConfig>("GameConfig");
            controller.healthTips = healthTips;
            // HasFlag tests for the Steam bit, so a channel value that combines Steam with other
            // flags still gets the SteamController.
            if (Options.Channel.HasFlag(ChannelType.Steam))
            {
                controller.gameObject.AddComponent<SteamController>();
            }

            // The AudioSource is added when the GameObject is created, so it already exists when
            // SoundController is added.
            var sound = Node("SoundController", null, typeof(AudioSource)).AddComponent<SoundController>();
            sound.bgMusic = new[] { Resources.Load<AudioClip>("Audio/bg0"), Resources.Load<AudioClip>("Audio/bg1") };

            var login = Ui<Image>("LoginUI", canvas, 0, 0, 10, 10).gameObject.AddComponent<LoginUI>();
            login.startGameBtn = Btn("StartGameBtn", login.transform, 0, 100, "startGameText");
            login.settingBtn = Btn("SettingBtn", login.transform, 0, 0, "settingText");
            login.quitGameBtn = Btn("QuitBtn", login.transform, 0, -100, "quitText");
            login.infoPanel = Ui<Image>("InfoPanel", login.transform, 0, 300, 600, 80).gameObject;
            login.ageImage = Ui<Image>("AgeImage", login.transform, 800, 450, 80, 80).gameObject;
            MenuExtras(canvas);
        }

        /// <summary>Sets a serialized field, public or not, as the inspector would.</summary>
        public static void Set(object target, string field, object value)
        {
            // A field name that GetField cannot find gives null, and SetValue on that null throws
            // NullReferenceException, so a misspelt name fails while the scene is being built.
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>Gives an event one persistent call, as the inspector does.</summary>
        internal static void Persistent(UnityEngine.Events.UnityEventBase unityEvent, Object target, string method)
        {
            // The whole list is replaced by a one-item list, so any persistent calls the event
            // already had are dropped rather than added to.
            var call = new UnityEngine.Events.PersistentCall { target = target, method = method };
            Set(unityEvent, "m_PersistentCalls", new System.Collections.Generic.List<UnityEngine.Events.PersistentCall> { call });
        }

        /// <summary>
        /// Declared without a body here; the body in TimedPack.cs adds the timed pack's panel, and
        /// returns at once for other packs.
        /// </summary>
        static partial void MenuExtras(Transform canvas);
    }
}
