// Stand-in for Unity's immediate-mode GUI: windows, labels and buttons that take the left click
// of the frame; nothing is drawn, the texts of the frame are kept for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static Vector2 origin;

        internal static readonly List<string> Shown = new List<string>();

        internal static void BeginFrame()
        {
            origin = Vector2.zero;
            Shown.Clear();
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Shown.Add(text);
            Vector2 outer = origin;
            origin = new Vector2(clientRect.x, clientRect.y);
            try
            {
                func(id);
            }
            finally
            {
                origin = outer;
            }
            return clientRect;
        }

        public static void Label(Rect position, string text) { Shown.Add(text); }

        // True on the frame the left button goes down inside it (IMGUI: y grows downwards).
        public static bool Button(Rect position, string text)
        {
            Shown.Add(text);
            if (!Input.GetMouseButtonDown(0)) return false;
            var p = new Vector2(Input.mousePosition.x - origin.x, Screen.height - Input.mousePosition.y - origin.y);
            return position.Contains(p);
        }
    }

    public static partial class Host
    {
        /// <summary>The texts that the last frame's OnGUI calls showed.</summary>
        public static IEnumerable<string> GuiTexts { get { return GUI.Shown; } }
    }
}
