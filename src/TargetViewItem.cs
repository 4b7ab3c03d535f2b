/*
 * Handles clicks on one target entry in the list. Two clicks within 0.2 seconds move the camera to
 * that target, but only once it has been found. It also subscribes to the game-reset event and
 * unsubscribes on destroy.
 */
using System.Collections.Generic;
using VelleNix.Script;
using UnityEngine;
using UnityEngine.UI;

public class TargetViewItem : MonoBehaviour
{
    public int chapterId;
    public int index;
    public string iconId;
    public List<float[]> posList = new List<float[]>();
    public List<string> parentList = new List<string>();
    [HideInInspector]
    public string tip;
    private Scrollbar verticalScrollbar;
    private int targetNum;
    private float _lastClickTime;
    void Start()
    {
        verticalScrollbar = GameObject.Find("Scrollbar Vertical").GetComponent<Scrollbar>();
        transform.GetComponent<Button>().onClick.AddListener(OnClick);
        // Looks up the open chapter in dataDic, so an item created with no entry for that chapter
        // throws here.
        targetNum = FindTargetController.instance.dataDic[GameController.ChapterId()].Count;
        EventBus.On(EventBus.OnGameReseted,OnGameReseted);
    }

    void OnGameReseted()
    {
    }

    void OnDestroy()
    {
        // Unsubscribing stops EventBus from calling a handler on a destroyed item.
        EventBus.Off(EventBus.OnGameReseted,OnGameReseted);
    }
    // Update is called once per frame
    void Update()
    {
    }

    void OnClick()
    {
        // Double-click check: clicks at 3.00 s and 3.15 s are 0.15 s apart, which is under 0.2, so
        // the second click focuses the camera.
        if (Time.timeSinceLevelLoad - _lastClickTime < 0.2f)
        {
            if (!GameController.IsTaskObjectNotFinded(iconId))
            {
                // 直接切换相机
                CameraController._instance.FocusTo(iconId);
            }
        }

        // Updated on every click, so three quick clicks count as two double-clicks.
        _lastClickTime = Time.timeSinceLevelLoad;
    }
}
