using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Plays the Unity player's part: starts the game at scene 0, runs frames, and carries out the
    /// commands read from standard input (click NAME [N], doubleclick NAME [N], drag NAME DX DY,
    /// set NAME VALUE, scroll AMOUNT, wait SECONDS, quit), printing the scene and the texts on
    /// screen after each.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var options = new Options();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--channel": options.Channel = (ChannelType)Enum.Parse(typeof(ChannelType), args[i + 1], true); break;
                    case "--pack": options.Pack = (PackType)Enum.Parse(typeof(PackType), args[i + 1], true); break;
                    case "--server": options.Server = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            Scenes.Start(options);
            Console.WriteLine(Screenshot());
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                if (line.Trim().Length == 0) continue;
                try
                {
                    Execute(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.Message);
                }
                Console.WriteLine(Screenshot());
            }
            return 0;
        }

        /// <summary>Carries out one command, then lets the game run a fifth of a second.</summary>
        public static void Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            switch (words[0])
            {
                case "click":
                    Click(Find(words[1], words.Length > 2 ? int.Parse(words[2]) : 1));
                    break;
                case "doubleclick":
                    GameObject target = Find(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                    Click(target);
                    Host.Step();
                    Click(target);
                    break;
                case "drag":
                    string[] delta = words[2].Split(' ');
                    Drag(Find(words[1], 1), new Vector2(float.Parse(delta[0], CultureInfo.InvariantCulture), float.Parse(delta[1], CultureInfo.InvariantCulture)));
                    break;
                case "set":
                    Set(Find(words[1], 1), words[2]);
                    break;
                case "scroll":
                    Host.SetAxis("Mouse ScrollWheel", float.Parse(words[1], CultureInfo.InvariantCulture));
                    Host.Step();
                    break;
                case "wait":
                    Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
            Host.Run(0.2f);
        }

        static GameObject Find(string name, int n)
        {
            GameObject go = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).Skip(n - 1).FirstOrDefault();
            if (go == null) throw new ArgumentException("no active object " + name);
            return go;
        }

        // UI objects take a pointer click; scene objects are pressed through the main camera.
        static void Click(GameObject go)
        {
            if (go.GetComponentInParent<UnityEngine.EventSystems.IPointerClickHandler>() != null)
            {
                Host.Click(go);
                return;
            }
            PressOver(go);
            Host.Release();
        }

        // The button goes down over the object, the pointer moves by delta over five frames, and
        // the button comes up.
        static void Drag(GameObject go, Vector2 delta)
        {
            Vector2 start = PressOver(go);
            for (int i = 1; i <= 5; i++)
            {
                Host.MoveMouse(start + delta * i / 5);
                Host.Step();
            }
            Host.Release();
        }

        // A frame passes between the move and the press, so the move is not taken as a drag.
        static Vector2 PressOver(GameObject go)
        {
            Vector2 start = OnScreen(go);
            Host.MoveMouse(start);
            Host.Step();
            Host.Press();
            Host.Step();
            return start;
        }

        // UI objects stand at their place on screen; scene objects are seen through the main camera.
        static Vector2 OnScreen(GameObject go)
        {
            Vector3 p = go.transform is RectTransform ? go.transform.position : Camera.main.WorldToScreenPoint(go.transform.position);
            return new Vector2(p.x, p.y);
        }

        static void Set(GameObject go, string value)
        {
            if (go.GetComponent<Slider>() != null) go.GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture);
            else if (go.GetComponent<Dropdown>() != null) go.GetComponent<Dropdown>().value = int.Parse(value);
            else if (go.GetComponent<Toggle>() != null) go.GetComponent<Toggle>().isOn = bool.Parse(value);
            else if (go.GetComponent<InputField>() != null) Host.EndEdit(go.GetComponent<InputField>(), value);
            else throw new ArgumentException(go.name + " takes no value");
        }

        /// <summary>The scene and every text on screen.</summary>
        public static string Screenshot()
        {
            var sb = new StringBuilder();
            int scene = Host.ActiveScene;
            sb.Append("== scene ").Append(scene).Append(' ').AppendLine(scene >= 0 ? Host.SceneNames[scene] : "");
            if (scene >= 2 && scene <= 11 && Camera.main != null)
            {
                Vector3 p = Camera.main.transform.position;
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  [camera] x {0:0.##} y {1:0.##} size {2:0.##}", p.x, p.y, Camera.main.orthographicSize));
            }
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
            {
                sb.Append("  [").Append(text.name).Append("] ").AppendLine(text.text.Replace("\n", " / "));
            }
            foreach (string text in Host.GuiTexts)
            {
                sb.Append("  [GUI] ").AppendLine(text);
            }
            return sb.ToString().TrimEnd();
        }
    }
}
