/*
 * Drives a legacy Animation component and an optional PlayTween from the animationStyle inherited
 * from BaseAni. On Start, autoPlayTween sets looping, starts the tween and plays the sound. On
 * click, clickPlayOnce plays once, clickPlayTween starts the tween unless the animation is
 * playing, and canPause toggles playing and stopped along with the sound.
 */
using UnityEngine;

public class ClickPlayAnimation : BaseAni
{

    void Start()
    {
        if (animationStyle == GameEnum.AnimationStyle.autoPlayTween)
        {
            GetComponent<Animation>().wrapMode = WrapMode.Loop;
            if (GetComponent<PlayTween>())
            {
                GetComponent<PlayTween>().startPlayTween = true;
            }

            SoundController._instance.PlaySound(clip, gameObject);
        }
    }
    void Update()
    {
    }
    void OnMouseDown()
    {
        if (animationStyle == GameEnum.AnimationStyle.clickPlayOnce)
        {
            GetComponent<Animation>().wrapMode = WrapMode.Default;
            GetComponent<Animation>().Play();
            SoundController._instance.PlaySound(clip, gameObject);
        }
        else
        {
            // Every style other than clickPlayOnce is set to loop before the switch, so canPause
            // animations repeat until stopped.
            GetComponent<Animation>().wrapMode = WrapMode.Loop;
        }
        switch (animationStyle)
        {
            case GameEnum.AnimationStyle.clickPlayTween:
                // Clicks made while the animation plays are ignored, so the sound and tween are
                // not restarted.
                if (GetComponent<Animation>().isPlaying)
                { return; }

                SoundController._instance.PlaySound(clip, gameObject);
                if (GetComponent<PlayTween>())
                {
                    GetComponent<PlayTween>().startPlayTween = true;
                }
                break;
            case GameEnum.AnimationStyle.canPause:
                if (!GetComponent<Animation>().isPlaying)
                {
                    GetComponent<Animation>().Play();
                    SoundController._instance.PlaySound(clip, gameObject);
                }
                else
                {
                    GetComponent<Animation>().Stop();
                    SoundController._instance.StopSound(gameObject);
                }
                break;
            default:
                break;
        }

    }


}
