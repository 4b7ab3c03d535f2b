namespace Example
{
    public static partial class Scenes
    {
        // Scenes 2 to 11: chapter 1 to 10.
        static void Chapter(int chapter)
        {
            Canvas();
        }
    }
}
