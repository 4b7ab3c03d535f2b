using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VelleNix.LORVAREL.Net;

namespace Example
{
    public class Options
    {
        public ChannelType Channel;
        public PackType Pack;
        // The game's server is not run here: by default the request stays on this machine.
        public string Server = "http://127.0.0.1:8080";
    }

    /// <summary>
    /// Builds each scene's objects the way the scene would hold them, and the helpers to do so.
    /// </summary>
    public static partial class Scenes
    {
        public static Options Options = new Options();

        /// <summary>Sets the scenes up and loads scene 0, as the player does at launch.</summary>
        public static void Start(Options options)
        {
            Options = options;
            if (options.Server != null)
            {
                ServerManager.serverUrl = options.Server;
            }
            Host.SceneNames = new[] { "MainMenu", "SelectGate", "Chapter1", "Chapter2", "Chapter3", "Chapter4", "Chapter5",
                "Chapter6", "Chapter7", "Chapter8", "Chapter9", "Chapter10", "LoadingScene" };
            Host.SceneBuilder = Build;
            SceneManager.LoadScene(0);
            Host.Step();
            Host.Step();
        }

        static void Build(int index)
        {
            if (index == 0) MainMenu();
            else if (index == 1) SelectGate();
            else if (index == 12) Loading();
            else Chapter(index - 1);
        }

        internal static GameObject Node(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, components);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        internal static T Add<T>(string name, Transform parent) where T : Component
        {
            return Node(name, parent).AddComponent<T>();
        }

        /// <summary>A UI element of the given size at (x, y) from its parent's centre.</summary>
        internal static T Ui<T>(string name, Transform parent, float x, float y, float w = 160, float h = 40) where T : Component
        {
            var go = Node(name, parent, typeof(RectTransform));
            var rt = (RectTransform)go.transform;
            rt.sizeDelta = new Vector2(w, h);
            rt.localPosition = new Vector3(x, y, 0);
            return go.AddComponent<T>();
        }

        internal static Text Label(string name, Transform parent, float x, float y, string text = "")
        {
            Text label = Ui<Text>(name, parent, x, y);
            label.text = text;
            return label;
        }

        /// <summary>A button with an image and, when labelName is given, a label child.</summary>
        internal static Button Btn(string name, Transform parent, float x, float y, string labelName = null, string label = "")
        {
            Image image = Ui<Image>(name, parent, x, y);
            if (labelName != null)
            {
                Label(labelName, image.transform, 0, 0, label);
            }
            return image.gameObject.AddComponent<Button>();
        }

        internal static Transform Canvas(string name = "Canvas", Transform parent = null)
        {
            var canvas = Node(name, parent, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
            var rt = (RectTransform)canvas.transform;
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            rt.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            return canvas.transform;
        }

        internal static Sprite Sprite(string path)
        {
            return Resources.Load<Sprite>(path);
        }
    }
}
