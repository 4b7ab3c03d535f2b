namespace Example
{
    public static partial class Scenes
    {
        // Scene 1: the level select.
        static void SelectGate()
        {
            Canvas();
        }

        // The loading scene between the level select and a chapter.
        static void Loading()
        {
            Canvas();
        }
    }
}
