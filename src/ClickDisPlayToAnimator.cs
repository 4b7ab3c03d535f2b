/*
 * Shows an animated object, aniTarget, on click while hiding the objects in needHideObjs, in one
 * of three ways chosen by displayAnimatorStyle. loopThenInvisible shows it with its sound for
 * waitTime seconds through the Ie coroutine, and a second click ends it early. once shows it, and
 * Update then freezes its Animator after the first pass. loop simply shows it. aniTarget starts
 * hidden.
 */
using UnityEngine;
using System.Collections;
using static GameEnum;

public class ClickDisPlayToAnimator : MonoBehaviour
{


    [Tooltip("等待时间")]
    public float waitTime = 3F;

    //声音
    public AudioClip clip;

    public DisplayAnimatorStyle displayAnimatorStyle = DisplayAnimatorStyle.loopThenInvisible;
    [Tooltip("需要隐藏的物体")]
    public GameObject[] needHideObjs;
    [Tooltip("带动画物体")]
    public GameObject aniTarget;
    /// <summary>
    /// The getter reads activeInHierarchy, so it is also false when a parent is inactive, while the
    /// setter changes only aniTarget's own active flag.
    /// </summary>
    private bool AniTargetActive
    {
        get
        {
            return aniTarget.activeInHierarchy;
        }
        set
        {
            aniTarget.SetActive(value);
        }
    }
    private bool isOn;
    private bool isPlayOnce;
    // Use this for initialization
    void Start()
    {
        AniTargetActive = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlayOnce)
        {
            // normalizedTime reaches 1 at the end of the first pass of the current state on layer
            // 0; speed 0 then holds the last frame.
            if (aniTarget.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1F)
            {
                aniTarget.GetComponent<Animator>().speed = 0F;
            }
        }
    }

    void OnMouseDown()
    {
        switch (displayAnimatorStyle)
        {
            case DisplayAnimatorStyle.loopThenInvisible:
                //点击循环播放， 固定时间后隐藏
                if (!isOn)
                {
                    StartCoroutine("Ie");
                }
                else
                {
                    // A second click during the wait stops the coroutine and undoes the same steps
                    // that it takes when the wait ends.
                    StopCoroutine("Ie");
                    AniTargetActive = false;
                    isOn = false;
                    HideObjs(true);
                    SoundController._instance.StopSound(this.gameObject);
                }
                break;
            case DisplayAnimatorStyle.once:
                AniTargetActive = true;
                HideObjs(false);
                isPlayOnce = true;
                break;
            case DisplayAnimatorStyle.loop:
                AniTargetActive = true;
                HideObjs(false);
                break;
            default:
                break;
        }
    }

    IEnumerator Ie()
    {
        isOn = true;

        if (!AniTargetActive)
        {
            AniTargetActive = true;
            HideObjs(false);
            SoundController._instance.PlaySound(clip,gameObject);
        }
        //按固定时间暂停 （在这里控制显示时间）
        yield return new WaitForSeconds(waitTime);
        AniTargetActive = false;
        isOn = false;
        HideObjs(true);
        SoundController._instance.StopSound(this.gameObject);
        StopCoroutine("Ie");
    }

    /// <summary>
    /// HideObjs(false) hides the listed objects and HideObjs(true) shows them again.
    /// </summary>
    void HideObjs(bool active = false)
    {
        if (needHideObjs.Length > 0)
        {
            for (int i = 0; i < needHideObjs.Length; i++)
            {
                needHideObjs[i].SetActive(active);
            }
        }
    }
}
