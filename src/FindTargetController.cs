/*
 * Places the findable targets for the current chapter when the scene starts and records each one
 * the player finds. Awake loads the FindTarget cache asset and splits it into four dictionaries
 * keyed by chapter id whose lists run in parallel: entry i of the data list goes with entry i of
 * the position, parent and offset lists. Start seeds findedTargetCount from saved progress, then
 * Init either moves an existing scene object to a listed position or instantiates its prefab under
 * a chosen parent. A find goes through SetTargetFinded, which updates the count, persists the
 * status through GameDataManager and calls the updateBtnStyle delegate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using GameScripts.Tools;
using System;
using VelleNix.Controller;
using VelleNix.Script;

public class FindTargetController : MonoBehaviour {

    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static FindTargetController instance;
    public AudioClip clip;
    [HideInInspector]
    public FindTargetCache cache;
    public UpdateBtnStyle updateBtnStyle;
    ///<summary>游戏内容数组</summary>
    public Dictionary<int, List<TargetItem>> dataDic;
    /// <summary>出现的具体位置</summary>
    private Dictionary<int, List<List<float[]>>> posDic;
    /// <summary>出现的具体位置</summary>
    private Dictionary<int, List<List<string>>> parentDic;
    /// <summary>具体偏移值</summary>
    private Dictionary<int, List<List<float[]>>> offectDic;
    /// <summary>游戏中已寻找到得目标数量，第几次完成游戏时会为前面几次所找到得目标</summary>
    public int findedTargetCount = 0;
    private static bool IsFinded(string targetName) {
        // A target counts as found only when its stored status is 1; a name with no entry is not
        // found.
        if (GameDataManager.GetChapterData(GameController.ChapterId()).TargetsStatus.TryGetValue(targetName, out int value)) {
            return value == 1;
        } else {
            return false;
        }
    }

    private void Awake() {
        if (instance == null) {
            instance = GetComponent<FindTargetController>();
        }
        cache = Resources.Load<FindTargetCache>("DataAssets/FindTarget");
        dataDic = cache.DataDic();
        posDic = cache.PosDic();
        parentDic = cache.ParentDic();
        offectDic = cache.OffectDic();
        // Paired with the Off in OnDestroy so a destroyed controller is no longer called on reset.
        EventBus.On(EventBus.OnGameReseted, OnGameReseted);
    }

    private void OnGameReseted() {
        findedTargetCount = 0;
    }

    private void Start() {
        // In the Level4Repeat pack the count starts at 0 instead of the saved count for the
        // chapter.
        if (GameController._instance.packType == PackType.Level4Repeat) {
            findedTargetCount = 0;
        } else {
            findedTargetCount = GameDataManager.Count(GameController.ChapterId());
        }
        // Init needs dataDic and the other lists built in Awake.
        Init();
    }

    private void Update() {
    }

    private void FindTargetRay() {
        if (Input.GetMouseButtonUp(0)) {
            // A zero direction makes the raycast report only a collider lying under the clicked
            // point.
            RaycastHit2D hit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit2D.collider != null) {
                Debug.Log("clicked object name is ---->" + hit2D.collider.gameObject.name);
                // The cache is loaded again and dataDic rebuilt on each hit.
                FindTargetCache findTargetCache = Resources.Load<FindTargetCache>("DataAssets/FindTarget");
                dataDic = findTargetCache.DataDic();
                for (int i = 0; i < dataDic[GameController.ChapterId()].Count; i++) {
                    // The object's name must equal a target's iconId and not already be found; the
                    // first match is handled and the scan ends.
                    if (hit2D.collider.gameObject.name == dataDic[GameController.ChapterId()][i].iconId && !IsFinded(hit2D.collider.gameObject.name)) {
                        SetTargetFinded(hit2D.collider.gameObject);
                        return;
                    }
                }
            } else {
                return;
            }
        }
    }

    /// <summary>
    /// 设置目标已完成，刷新UI
    /// </summary>
    /// <param name="target"></param>
    public void SetTargetFinded(string target) {
        // The in-memory count and the saved status change together; the delegate must be assigned
        // before this runs.
        findedTargetCount++;
        GameDataManager.SetFinded(GameController.ChapterId(), target);
        updateBtnStyle();
        // Steam is told of the new count only when the channel flags include Steam.
        if (GameController._instance.channelType.HasFlag(ChannelType.Steam)) {
            SteamController.Ins.OnGameStateChange(EClientGameState.FindedTargetCount);
        }
    }

    /// <summary>
    /// 设置目标已完成，刷新UI
    /// </summary>
    /// <param name="target"></param>
    public void SetTargetFinded(GameObject target) {
        // The GameObject's name is the target key, which Init sets to iconId for instantiated
        // prefabs.
        SetTargetFinded(target.name);
        var marker = Instantiate(Resources.Load("prefab/quan")) as GameObject;
        // The sound plays only when the marker prefab loaded; the marker is removed after 1.5
        // seconds.
        if (marker != null) {
            marker.transform.position = target.transform.position;
            if (GameDataManager.AudioToggle)
                SoundController._instance.PlaySound(clip, gameObject);
            Destroy(marker, 1.5f);
        }
    }

    /// <summary>
    /// 初始化物体
    /// </summary>
    private void Init() {
        // Passing true includes inactive objects, so targets hidden in the scene can still be
        // matched by name.
        var findTargets = FindObjectsOfType<ClickFindedTarget>(true);
        for (int i = 0; i < dataDic[GameController.ChapterId()].Count; i++) {
            var targetData = dataDic[GameController.ChapterId()][i];
            // A single parent of "0" means the target already exists in the scene; any other
            // single parent names an object to instantiate the prefab under.
            if (parentDic[GameController.ChapterId()][i].Count == 1) {
                if (parentDic[GameController.ChapterId()][i][0] == "0") {
                    Debug.Log("-----------------------" + targetData.iconId);
                    var target = findTargets.Find(v => v.gameObject.name == targetData.iconId).transform;
                    // With one listed position the object stays where it was placed; otherwise one
                    // position is picked at random, e.g. 4 positions give an index from 0 to 3,
                    // and its x, y and z become the local position.
                    if (posDic[GameController.ChapterId()][i].Count == 1) {
                        target.localPosition = target.localPosition;
                    } else {
                        int index = UnityEngine.Random.Range(0, posDic[GameController.ChapterId()][i].Count);
                        float x = posDic[GameController.ChapterId()][i][index][0];
                        float y = posDic[GameController.ChapterId()][i][index][1];
                        float z = posDic[GameController.ChapterId()][i][index][2];
                        target.localPosition = new Vector3(x, y, z);
                    }
                } else {
                    // Loads the prefab from Prefab_findTarget by iconId and parents it to the
                    // object found by name; the first offset supplies local x and y.
                    GameObject tar = Instantiate(Resources.Load("Prefab_findTarget/" + targetData.iconId), GameObject.Find(parentDic[GameController.ChapterId()][i][0]).transform, true) as GameObject;
                    if (tar != null) {
                        // Renaming to iconId drops the clone suffix so clicks and saved statuses
                        // match by name.
                        tar.transform.name = targetData.iconId;
                        tar.transform.localPosition = Vector3.zero + new Vector3(offectDic[GameController.ChapterId()][i][0][0], offectDic[GameController.ChapterId()][i][0][1], 0);
                        tar.transform.localScale = Vector3.one;
                        // Instantiated targets start inactive.
                        tar.SetActive(false);
                    }
                }
            } else {
                // With several parents one is chosen at random, and when more than one offset is
                // listed the offset at the same index is used, so offsets must line up with
                // parents.
                int index = UnityEngine.Random.Range(0, parentDic[GameController.ChapterId()][i].Count);
                GameObject tar = Instantiate(Resources.Load("Prefab_findTarget/" + targetData.iconId), GameObject.Find(parentDic[GameController.ChapterId()][i][index]).transform, true) as GameObject;
                if (tar != null) {
                    tar.transform.name = dataDic[GameController.ChapterId()][i].iconId;
                    if (offectDic[GameController.ChapterId()][i].Count != 1) {
                        tar.transform.localPosition = Vector3.zero + new Vector3(offectDic[GameController.ChapterId()][i][index][0], offectDic[GameController.ChapterId()][i][index][1], 0);
                    } else {
                        tar.transform.localPosition = Vector3.zero;
                    }
                    tar.transform.localScale = Vector3.one;
                    tar.SetActive(false);
                }
            }
        }
    }

    private void OnDestroy() {
        EventBus.Off(EventBus.OnGameReseted, OnGameReseted);
    }

    /// <summary>
    /// Signature for updateBtnStyle, which SetTargetFinded calls after each find.
    /// </summary>
    public delegate void UpdateBtnStyle();
}
