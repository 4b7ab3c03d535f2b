using System.Collections;

/// <summary>
/// One block of ResourceLoader's grid: the ImageData objects in it and whether it is loaded.
/// </summary>
public class BlockInfo
{
    public int X;
    public int Y;
    public ArrayList BlockDataList = new ArrayList();
    // 0 until loaded.
    public int BlockLoadState;

    public BlockInfo(int x, int y)
    {
        X = x;
        Y = y;
    }
}
