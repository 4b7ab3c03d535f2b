/*
 * Assigns sprites loaded from Resources to scene objects that carry an ImageData component, using
 * each one's TexurePath. LoadObject does this for every such object in one pass, handling one
 * object per frame. For loading by area, ComputerInitialData first sorts each ImageData into a
 * grid of blocks in LoadDataList by world position. CheckObject then keeps queueing the 3×3 blocks
 * around this object's own position on _blockStack, and LoadBlockObject pops those blocks, marks
 * them loaded and assigns their sprites. LoadDataList must hold an xCount by yCount array and
 * _blockStack a Stack before these methods run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class ResourceLoader : MonoBehaviour
{

    [FormerlySerializedAs("Objects")] public GameObject[] objects;
    /// <summary>
    /// Block width and height in world units. With the default starts and counts, the grid spans x
    /// from -1000 to 1000 (50 × 40) and y from -500 to 500 (50 × 20).
    /// </summary>
    [FormerlySerializedAs("XStep")] public int xStep = 40;
    [FormerlySerializedAs("YStep")] public int yStep = 20;

    /// <summary>
    /// Number of blocks along each axis. Both the binning and the queueing code reject indexes
    /// outside 0..count-1.
    /// </summary>
    [FormerlySerializedAs("XCount")] public int xCount = 50;
    [FormerlySerializedAs("YCount")] public int yCount = 50;

    [FormerlySerializedAs("XStart")] public int xStart = -1000;
    [FormerlySerializedAs("YStart")] public int yStart = -500;

    /// <summary>
    /// Blocks are indexed [x, y], and a cell is created the first time its block is binned, queued
    /// or loaded.
    /// </summary>
    public BlockInfo[,] LoadDataList;
    private int _loadDataListCount = 0;

    /// <summary>
    /// Pending blocks, each packed into one int. Because this is a stack, the block queued most
    /// recently is loaded first.
    /// </summary>
    private Stack _blockStack;

    // Use this for initialization
    private void Start()
    {
        LoadDataList = new BlockInfo[xCount, yCount];
        _blockStack = new Stack();

        ComputerInitialData();

        StartCoroutine(CheckObject());
        StartCoroutine(LoadBlockObject());
    }

    /// <summary>
    /// Yields a frame after each object to spread the work over frames. An object whose path loads
    /// nothing keeps its current sprite.
    /// </summary>
    private IEnumerator LoadObject()
    {
        yield return 0;

        GameObject[] sceneObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (var item in sceneObjects)
        {
            ImageData imageData = item.GetComponent<ImageData>();
            SpriteRenderer spriteRenderer = item.GetComponent<SpriteRenderer>();

            if (imageData != null && spriteRenderer != null)
            {
                Sprite spTmp = Resources.Load<Sprite>(imageData.TexurePath);
                if (spTmp != null)
                {
                    spriteRenderer.sprite = spTmp;
                }
            }

            yield return 0;
        }

        yield return 0;
    }

    private IEnumerator LoadObjectEx()
    {
        yield return 0;

        if (Resources.Load<Sprite>("sucai/A_bg_jianZhu/House34") != null)
        {
            Debug.Log("Sucess");
        }

        yield return 0;
    }

    /// <summary>
    /// Blocks list only the images binned here, so this must run before CheckObject and
    /// LoadBlockObject.
    /// </summary>
    private void ComputerInitialData()
    {
        int counter = 0;

        GameObject[] sceneObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (var item in sceneObjects)
        {
            ImageData data = item.GetComponent<ImageData>();

            if (data != null)
            {
                var position = item.transform.position;

                // Rounded down. With the defaults, x = -915 gives 85 / 40 = 2.125, which is block 2.
                // x = -1010 gives -0.25, which is block -1, outside the grid.
                int loadIndexX = Mathf.FloorToInt((position.x - xStart) / xStep);
                int loadIndexY = Mathf.FloorToInt((position.y - yStart) / yStep);

                if (loadIndexX < xCount && loadIndexX >= 0 && loadIndexY < yCount && loadIndexY >= 0)
                {
                    if (LoadDataList[loadIndexX, loadIndexY] == null)
                    {
                        LoadDataList[loadIndexX, loadIndexY] = new BlockInfo(loadIndexX, loadIndexY);
                    }

                    ++_loadDataListCount;
                    LoadDataList[loadIndexX, loadIndexY].BlockDataList.Add(data);
                }
                else
                {
                    // Objects outside the grid are only logged and are never loaded by block.
                    Debug.Log("ComputerInitialData X:" + loadIndexX + " Y:" + loadIndexY);
                }
            }

            counter++;
        }

        Debug.Log("Finish");
    }


    /// <summary>
    /// Queues the block under this object and its eight neighbours, then waits five frames before
    /// checking again.
    /// </summary>
    private IEnumerator CheckObject()
    {
        while (true)
        {
            var position = gameObject.transform.position;
            int loadIndexX = Mathf.FloorToInt((position.x - xStart) / xStep);

            int loadIndexY = Mathf.FloorToInt((position.y - yStart) / yStep);

            CheckAndPushLoadBlockValid(loadIndexX, loadIndexY);
            CheckAndPushLoadBlockValid(loadIndexX, loadIndexY - 1);
            CheckAndPushLoadBlockValid(loadIndexX - 1, loadIndexY);
            CheckAndPushLoadBlockValid(loadIndexX + 1, loadIndexY);
            CheckAndPushLoadBlockValid(loadIndexX, loadIndexY + 1);
            CheckAndPushLoadBlockValid(loadIndexX - 1, loadIndexY - 1);
            CheckAndPushLoadBlockValid(loadIndexX + 1, loadIndexY - 1);
            CheckAndPushLoadBlockValid(loadIndexX - 1, loadIndexY + 1);
            CheckAndPushLoadBlockValid(loadIndexX + 1, loadIndexY + 1);


            yield return 0;

            yield return 0;


            yield return 0;


            yield return 0;


            yield return 0;
        }
    }

    /// <summary>
    /// Returns true only when it queues the block. It returns false when the block is outside the
    /// grid, already loaded (state not 0), or already waiting on the stack.
    /// </summary>
    private bool CheckAndPushLoadBlockValid(int inXIndex, int inYIndex)
    {
        if (inXIndex < 0 || inXIndex >= xCount || inYIndex < 0 || inYIndex >= yCount)
        {
            return false;
        }

        if (LoadDataList[inXIndex, inYIndex] == null)
        {
            LoadDataList[inXIndex, inYIndex] = new BlockInfo(inXIndex, inYIndex);
        }

        if (LoadDataList[inXIndex, inYIndex].BlockLoadState != 0)
            return false;

        // Packs the pair into one int: x 3, y 7 gives 70003. LoadBlockObject unpacks it with %
        // 10000 and / 10000, which works while x stays below 10000.
        int package = inXIndex + inYIndex * 10000;

        // Stack.Contains compares the boxed ints by value, so a duplicate is found. The check
        // scans the whole stack.
        if (_blockStack.Contains(package))
        {
            return false;
        }

        _blockStack.Push(inXIndex + inYIndex * 10000);

        return true;
    }


    private IEnumerator LoadBlockObject()
    {
        while (true)
        {
            if (_blockStack.Count > 0)
            {
                int package = (int) _blockStack.Pop();

                int indexX = package % 10000;
                int indexY = package / 10000;


                if (LoadDataList[indexX, indexY] == null)
                {
                    LoadDataList[indexX, indexY] = new BlockInfo(indexX, indexY);
                }

                // Setting the state before the sprites are assigned stops
                // CheckAndPushLoadBlockValid from queueing this block again while the loop below
                // is still yielding.
                LoadDataList[indexX, indexY].BlockLoadState = 1;


                var blockLoadInfo = LoadDataList[indexX, indexY];
                for (int i = 0; i < blockLoadInfo.BlockDataList.Count; ++i)
                {
                    ImageData item = (ImageData) blockLoadInfo.BlockDataList[i];

                    SpriteRenderer spriteRenderer = item != null ? item.gameObject.GetComponent<SpriteRenderer>() : null;

                    if (item != null && spriteRenderer != null)
                    {
                        Sprite spTmp = Resources.Load<Sprite>(item.TexurePath);
                        if (spTmp != null)
                        {
                            spriteRenderer.sprite = spTmp;
                        }
                    }

                    yield return 0;
                }
            }

            yield return 0;
        }
    }


    void OnGUI()
    {
    }
}
