/*
 * Controls an Animator from the animatorStyle inherited from BaseAni. Unless the style is
 * autoPlayTween, Start sets the speed to 0, so the animation waits on its first frame. A click
 * sets the speed to 1, and the play-once styles also raise a flag that Update checks. When
 * normalizedTime of the current state on layer 0 reaches 1, playOnceThenReset freezes and rewinds,
 * playOnceThenDestroy destroys the object, and playonce freezes on the last frame.
 */
using UnityEngine;

public class ClickPlayAnimator : BaseAni
{

    Animator animator;
    private bool isPlayOnceThenReset;
    private bool isPlayOnceThenDestroy;
    private bool isPlayOnce;


    /// <summary>
    /// animator stays null without an Animator. The play-once branches of OnMouseDown use it
    /// unchecked, so those styles expect one to be present.
    /// </summary>
    void Awake()
    {
        if (GetComponent<Animator>())
        {
            animator = GetComponent<Animator>();
        }
    }
    void Start()
    {
        if (animatorStyle == GameEnum.AnimatorStyle.autoPlayTween)
        {
            // autoPlayTween leaves the speed as it is, so the animation runs at once, with its
            // sound.
            SoundController._instance.PlaySound(clip,gameObject);
            return;
        }
        if (GetComponent<Animator>())
        {
            animator.speed = 0;
        }
    }
    void Update()
    {

        if (isPlayOnceThenReset)
        {
            AnimatorStateInfo stateInfo = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
            if (stateInfo.normalizedTime >= 1.0F)
            {
                animator.speed = 0;
                // Playing the current clip by name at normalized time 0 with speed 0 puts it back
                // on its first frame, ready for the next click.
                animator.Play(animator.GetCurrentAnimatorClipInfo(0)[0].clip.name, 0, 0);
                isPlayOnceThenReset = false;
            }
        }
        else if (isPlayOnceThenDestroy)
        {
            AnimatorStateInfo stateInfo = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
            if (stateInfo.normalizedTime >= 1.0F)
            {
                Destroy(gameObject);
            }
        }
        else if (isPlayOnce)
        {
            float normalizedTime = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime;
            if (normalizedTime >= 1.0F)
            {
                animator.speed = 0;
            }
        }
    }
    void OnMouseDown()
    {
      

        switch (animatorStyle)
        {
            case GameEnum.AnimatorStyle.canPause:   //动画可暂停

                if (GetComponent<Animator>())
                {
                    // canPause treats speed 0 as paused. A click at 0 resumes with sound, and a
                    // click at any other speed pauses and stops the sound.
                    if (animator.speed == 0)
                    {
                        animator.speed = 1;
                        SoundController._instance.PlaySound(clip,gameObject);
                    }
                    else
                    {
                        animator.speed = 0;
                        SoundController._instance.StopSound(gameObject);
                    }
                }
                break;
            case GameEnum.AnimatorStyle.clickPlayBirdTween: //飞行小鸟
                if (GetComponent<Animator>())
                {
                    animator.speed = 1;
                }
                transform.GetComponent<PlayTween>().PlayBirdTween();
                SoundController._instance.PlaySound(clip, gameObject);

                break;
            case GameEnum.AnimatorStyle.none:
                //正常播放动画

                if (GetComponent<Animator>())
                {
                    animator.speed = 1;
                   
                }
                break;
            case GameEnum.AnimatorStyle.playOnceThenReset:
                //动画播放后回到最开始的状态
 
                animator.speed = 1;
                isPlayOnceThenReset = true;
                break;
            case GameEnum.AnimatorStyle.playOnceThenDestroy:
                //动画播放后销毁物体

                animator.speed = 1;
                isPlayOnceThenDestroy = true;
                break;
            case GameEnum.AnimatorStyle.playonce:
                animator.speed = 1;
                isPlayOnce = true;
                break;
            default:
                break;

        }
    }

    /// <summary>
    /// Destroys this object 0.1 seconds after the call.
    /// </summary>
    public void PlayOnceEvent()
    {
        Destroy(this.gameObject, .1f);
    }
}
