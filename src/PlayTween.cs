/*
 * Moves an object back and forth by DOTween without end, or flies it away once. Setting
 * startPlayTween from outside starts a countdown of delayStartTime in Update, after which
 * PlayHumanTween plays the Animation and starts the style chosen in tweenStyle. Each style moves
 * to a point offset by horizontalDis and verticalDis, then a coroutine waits delayPlayingTime and
 * starts the next leg, so the cycle never stops. PlayBirdTween is a separate path that moves the
 * object up and then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PlayTween : MonoBehaviour {
    [Tooltip("播放时长")]
    public float tweenContinueTime = 10f;
    [Tooltip("播放次数")]
    [HideInInspector]
    public bool startPlayTween = false;
    [Tooltip("开始延时播放时间")]
    public float delayStartTime = 0f;
    [Tooltip("每次运动延时播放时间")]
    public float delayPlayingTime;
    [Tooltip("水平距离")]
    public float horizontalDis;
    [Tooltip("垂直距离")]
    public float verticalDis;
    [Tooltip("单方向或双方向")]
    public GameEnum.TweenStyle tweenStyle;

    /// <summary>
    /// Cleared once the flight starts so later PlayBirdTween calls do nothing.
    /// </summary>
    bool isPlayTween = true;
    /// <summary>
    /// Child visibility flag, flipped at each end of a line leg.
    /// </summary>
    bool isActive = true;
    /// <summary>
    /// Local position captured in Start; line movement snaps back here.
    /// </summary>
    Vector3 initPos;
    Vector3 fromPos;
    Vector3 toPos;

    //播放飞行动画
    public void PlayBirdTween() {
        if (isPlayTween) {
            // Moves 30 world units up over tweenContinueTime at constant speed, then destroys the
            // object.
            Tweener tween = transform.DOMove(new Vector3(transform.position.x, transform.position.y + 30, transform.position.z), tweenContinueTime).SetEase(Ease.Linear);
            if (tween.IsPlaying()) {
                isPlayTween = false;
            }
            tween.OnComplete(DestroyTarget);
        }
    }

    //播放人物动画
    void PlayHumanTween() {
        if (GetComponent<Animation>() != null) {
            GetComponent<Animation>().Play();
        }
        // The target is relative to the current local position: at (1, 2, 0) with distances 3 and
        // -1 it is (4, 1, 0).
        Vector3 to = new Vector3 {
            x = transform.localPosition.x + horizontalDis,
            y = transform.localPosition.y + verticalDis,
            z = transform.localPosition.z
        };
        switch (tweenStyle) {
            case GameEnum.TweenStyle.line:
                GoLine(to);
                break;
            case GameEnum.TweenStyle.pingpong:
                GoPingPong(transform.localPosition, to);
                break;
            case GameEnum.TweenStyle.yoyo:
                GoYoYo(transform.localPosition, to);
                break;
        }
    }

    // Use this for initialization
    void Start() {
        initPos = transform.localPosition;
    }

    // Update is called once per frame
    void Update() {
        if (startPlayTween) {
            // delayStartTime is used up rather than reset, so a second start fires on the next
            // frame.
            delayStartTime -= Time.deltaTime;
            if (delayStartTime <= 0) {
                startPlayTween = false;
                PlayHumanTween();
            }
        }
    }

    // 往返运动（只执行一次，两物体对换）
    void GoLine(Vector3 to) {
        transform.DOLocalMove(to, tweenContinueTime).SetEase(Ease.Linear).OnComplete(() => {
            // Children are hidden on arrival and shown again after the snap back, since isActive
            // flips twice per leg.
            toPos = to;
            isActive = !isActive;
            for (int i = 0; i < transform.childCount; i++) {
                transform.GetChild(i).gameObject.SetActive(isActive);
            }
            StartCoroutine("LineEnumerator");
        });
    }
    // pingpong运动（两物体来回变换）
    void GoPingPong(Vector3 from, Vector3 to) {
        transform.DOLocalMove(to, tweenContinueTime).SetEase(Ease.Linear).OnComplete(() => {
            fromPos = from;
            toPos = to;
            StartCoroutine("PingPongEnumerator");
        });
    }
    // yoyo运动（一个物体正反向运动）
    void GoYoYo(Vector3 from, Vector3 to) {
        transform.DOLocalMove(to, tweenContinueTime).SetEase(Ease.Linear).OnComplete(() => {
            fromPos = from;
            toPos = to;
            StartCoroutine("YoYoEnumerator");
        });
    }

    void DestroyTarget() {
        Destroy(gameObject);
    }

    IEnumerator LineEnumerator() {
        yield return new WaitForSeconds(delayPlayingTime);
        // Jumps straight back instead of tweening, then replays the Animation before the next leg
        // to the same point.
        transform.localPosition = initPos;
        isActive = !isActive;
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(isActive);
        }
        if (GetComponent<Animation>() != null) {
            GetComponent<Animation>().Play();
        }
        StopCoroutine("LineEnumerator");
        GoLine(toPos);
    }

    IEnumerator PingPongEnumerator() {
        yield return new WaitForSeconds(delayPlayingTime);
        // Flips facing by negating X scale.
        float direction = transform.localScale.x * -1;
        transform.DOScaleX(direction, 0.2f);
        StopCoroutine("PingPongEnumerator");
        // Swaps the ends so each leg runs back the way it came.
        GoPingPong(toPos, fromPos);
    }

    IEnumerator YoYoEnumerator() {
        yield return new WaitForSeconds(delayPlayingTime);
        StopCoroutine("YoYoEnumerator");
        // Same swap as ping-pong, without turning around.
        GoYoYo(toPos, fromPos);
    }

}
