/*
 * Pans and zooms an orthographic camera from mouse input (or touch input when isPC is false) in
 * LateUpdate, then clamps its position and size to the configured limits. Awake takes the pan and
 * zoom speeds from the current chapter's config and, for the Level4Repeat pack, from
 * GameController. Each frame first raycasts the pointer against the Canvas and skips all camera
 * work while it is over UI. FocusTo glides the camera to a target with a DOTween move at constant
 * speed.
 */
using System;
using DG.Tweening;
using VelleNix;
using VelleNix.LORVAREL;
using UnityEngine;
using Time = UnityEngine.Time;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class CameraController : MonoBehaviour {

    /// <summary>
    /// Only the first instance to run Awake is stored, and later ones do not replace it.
    /// </summary>
    public static CameraController _instance;

    //Gizmos
    [SerializeField]
    private LineRenderer gizmoLineRender;

    [Tooltip("电脑or手机")]
    public bool isPC = true;

    [Tooltip("限制左边拖动")]
    public float mLeftCameraHorizontalPosition = 5f;

    [Tooltip("限制右边拖动")]
    public float mRightCameraHorizontalPosition = 10f;

    [Tooltip("限制上边拖动")]
    public float mUpCameraVerticalPosition = 5f;

    [Tooltip("限制下边拖动")]
    public float mBottomCameraVerticalPosition = 5f;

    [Tooltip("限制左边拖动")]
    public float mLeftMapBorder = -90;

    [Tooltip("限制右边拖动")]
    public float mRightMapBorder = 114;

    [Tooltip("限制上边拖动")]
    public float mUpMapBorder = 36.55f;

    [Tooltip("限制下边拖动")]
    public float mBottomMapBorder = -68.39f;

    [Tooltip("限制最远视角")]
    public float mCameraFarSize = 8;

    [Tooltip("限制最近视角")]
    public float mCameraNearSize = 3;

    [Tooltip("移动速度")]
    public float moveSpeed = 0.5f;

    [Tooltip("移动系数")]
    [Min(0.0001f)]
    public float moveRatio = 1;

    [Tooltip("拉近拉远速度")]
    public float farSpeed = 50;

    private Touch oldTouch1;

    private Touch oldTouch2;

    private Camera _cam;

    public Camera Cam => _cam;

    private EventSystem eventsystem;

    /// <summary>
    /// 聚焦速度
    /// </summary>
    private static float focusSpeed = 100f;

    private GraphicRaycaster RaycastInCanvas = null;

    private void Awake()
    {
        _cam = GetComponent<Camera>();
        if (_instance == null)
        {
            _instance = this;
        }

        // A GameObject named "Canvas" with a GraphicRaycaster must exist at Awake, or this lookup
        // throws.
        RaycastInCanvas = GameObject.Find("Canvas").GetComponent<GraphicRaycaster>();

        // This overrides the inspector value, so the touch branch runs only if something sets isPC
        // to false after Awake.
        isPC = true;

        // GameController._instance must already be set up before this camera wakes.
        int chapterId = GameController.ChapterId();

        VelleNix.LORVAREL.ChapterData chapterData = GameController._instance.gameConfig.GetChapterData(chapterId);

        // A chapter speed of zero means it is not configured, and the inspector default is kept.
        if (!Mathf.Approximately(chapterData.cameraMoveSpeed,0f))
        {
            moveSpeed = chapterData.cameraMoveSpeed;
        }

        if (!Mathf.Approximately(chapterData.cameraScaleSpeed,0f))
        {
            farSpeed = chapterData.cameraScaleSpeed;
        }
        
        // Values from GameController apply only for Level4Repeat and only when positive, over the
        // chapter data.
        if (GameController._instance.packType == PackType.Level4Repeat)
        {
            if (GameController._instance.FarSpeed > 0)
                farSpeed = GameController._instance.FarSpeed;
            if (GameController._instance.MoveSpeed > 0)
                moveSpeed = GameController._instance.MoveSpeed;
        }

        EnableDrag = true;
    }

    private void Start()
    {
    }

    public bool EnableDrag { get; set; }

    private void LateUpdate()
    {
        // The early return also skips the clamping and the gizmo update for this frame.
        if (CheckGuiRaycastObjects()) return;

        if (isPC)
        {
            //PC
            if (Input.GetAxis(UnityString.MouseScrollWheel) != 0)
            {
                // Scrolling up (a positive axis value) shrinks orthographicSize, which zooms in.
                // The same scroll amount, scaled by deltaTime and 3, is passed on to the
                // background music volume.
                _cam.orthographicSize -= Input.GetAxis(UnityString.MouseScrollWheel)*Time.deltaTime*farSpeed;

                SoundController._instance.ChangeBgMusicValue(Input.GetAxis(UnityString.MouseScrollWheel) * Time.deltaTime * 3);
            }

            if (Input.GetMouseButton(0)
                && EnableDrag
            )
            {
                // This reduces to (orthographicSize - near) * deltaTime * 60. With far 8, near 3,
                // size 5 and deltaTime 1/60, the weight is 2, the factor is 3 * 3 / moveRatio = 9,
                // and after dividing by size 5 a Mouse X of 1 moves the camera 1.8 * moveSpeed to
                // the left, so the view follows the cursor.
                var weightByOrthographicSize =
                    (mCameraFarSize - mCameraNearSize - (mCameraFarSize - _cam.orthographicSize)) * Time.deltaTime * 60;
                transform.Translate(
                    Vector3.left * (Input.GetAxis("Mouse X") * moveSpeed) / _cam.orthographicSize *
                    (mCameraNearSize * ((weightByOrthographicSize + 1) / moveRatio)));
                transform.Translate(
                    Vector3.up * (Input.GetAxis("Mouse Y") * -moveSpeed) / _cam.orthographicSize *
                    (mCameraNearSize * ((weightByOrthographicSize + 1) / moveRatio)));
            }
        }
        else
        {
            //判断当前触屏个数是否为两个
            if (Input.touchCount > 1)
            {
                //第一个和第二个触点
                Touch newTouch1 = Input.GetTouch(0);
                Touch newTouch2 = Input.GetTouch(1);
                //判断第二个触点是否为开始触点
                if (newTouch2.phase == TouchPhase.Began)
                {
                    //赋值
                    oldTouch2 = newTouch2;
                    oldTouch1 = newTouch1;
                    return;
                }

                //上一次和这一次的两指相对距离
                float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
                float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);
                var distance = newDistance - oldDistance;
                // Spreading the fingers (a positive distance) zooms in. A 10-pixel spread with
                // farSpeed 50 cuts the size by 5 before the clamp below.
                _cam.orthographicSize -= distance * farSpeed * 0.01f;
                oldTouch1 = newTouch1;
                oldTouch2 = newTouch2;
            }
            //单指滚动
            else if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved
                    && EnableDrag
                )
                {
                    // Uses the same weight as the mouse path, scaled by 0.01 because touch
                    // deltaPosition is in pixels rather than axis units.
                    var weightByOrthographicSize =
                        (mCameraFarSize - mCameraNearSize - (mCameraFarSize - _cam.orthographicSize)) * Time.deltaTime *
                        60 * 0.01f;
                    transform.Translate(
                        Vector3.left * (Input.GetTouch(0).deltaPosition.x * moveSpeed) / _cam.orthographicSize *
                        (mCameraNearSize * ((weightByOrthographicSize + 1) / moveRatio)));
                    transform.Translate(
                        Vector3.up * (Input.GetTouch(0).deltaPosition.y * -moveSpeed) / _cam.orthographicSize *
                        (mCameraNearSize * ((weightByOrthographicSize + 1) / moveRatio)));
                }
            }
        }

        //限制位置
        var _cameraPos = transform.position;
        // X is limited between the left and right values. Y uses mUp as the lower bound and
        // mBottom as the upper bound, and z is forced to -10.
        float cameraHorizontal_p = Mathf.Clamp(_cameraPos.x, mLeftCameraHorizontalPosition,
            mRightCameraHorizontalPosition);
        float cameraVertical_p = Mathf.Clamp(_cameraPos.y, mUpCameraVerticalPosition, mBottomCameraVerticalPosition);
        _cameraPos = new Vector3(cameraHorizontal_p, cameraVertical_p, -10);
        transform.position = _cameraPos;

        //限制视野看到的区域大小 
        float _orthographicSize = Mathf.Clamp(_cam.orthographicSize, mCameraNearSize, mCameraFarSize);
        _cam.orthographicSize = _orthographicSize;

        //测试视角
        var bounds = new Vector2(_cam.aspect * _orthographicSize * 2, _orthographicSize * 2);
        gizmoLineRender.SetPositions(new[]
        {
            new Vector3(-bounds.x / 2, -bounds.y / 2),
            new Vector3(bounds.x / 2, -bounds.y / 2),
            new Vector3(bounds.x / 2, bounds.y / 2),
            new Vector3(-bounds.x / 2, bounds.y / 2),
        });
    }

    public void ResetCamera()
    {
    }

    /// <summary>
    /// 把该物体拉到镜头前面
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="onComplete"></param>
    public void FocusTo(Transform trans, TweenCallback onComplete)
    {
        Vector3 pos = trans.position;
        var cameraGameObjectTransform = transform;
        Vector3 currentPos = cameraGameObjectTransform.position;
        pos.z = currentPos.z;
        // Duration is distance / focusSpeed, so the camera moves at 100 units per second and a
        // 50-unit move takes 0.5 s. Z is kept so the camera stays at its depth.
        cameraGameObjectTransform.DOMove(pos, Vector3.Distance(pos, currentPos) / focusSpeed).onComplete = onComplete;
    }

    /// <summary>
    /// 把该物体拉到镜头前面
    /// </summary>
    /// <param name="iconId"></param>
    public void FocusTo(string iconId)
    {
        // Searches the children of "task", including inactive ones, and focuses only the first one
        // whose name matches iconId. If none matches, nothing happens.
        foreach (var clickFindedTarget in GameObject.Find("task").transform.GetComponentsInChildren<ClickFindedTarget>(true))
        {
            if (clickFindedTarget.gameObject.name.Equals(iconId))
            {
                FocusTo(clickFindedTarget.transform, null);
                break;
            }
        }
    }

    /// <summary>
    /// 碰撞检测
    /// </summary>
    /// <returns>true 碰撞到ui bool类型</returns>
    private bool CheckGuiRaycastObjects()
    {
        // Uses the current mouse position. Any Canvas graphic hit makes LateUpdate ignore input
        // for this frame.
        PointerEventData eventData = new PointerEventData(eventsystem);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;

        List<RaycastResult> list = new List<RaycastResult>();
        RaycastInCanvas.Raycast(eventData, list);
        return list.Count > 0;
    }
}
