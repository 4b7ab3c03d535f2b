/*
 * Drives the Animation of several target objects together according to the inherited
 * animationStyle. Start sets autoPlayTween targets to ping-pong and starts their PlayTween. A
 * click plays clickPlayOnce targets once, starts PlayTween movement for clickPlayTween, or toggles
 * play and stop for canPause.
 */
using UnityEngine;

using VelleNix.Controller;

public class PlayMoreAnimation : BaseAni {
    [Tooltip("同时播放多个动画对象")]
    public GameObject[] targets;
    private void Start() {
        if (animationStyle == GameEnum.AnimationStyle.autoPlayTween) {
            foreach (var item in targets) {
                item.GetComponent<Animation>().wrapMode = WrapMode.PingPong;
                if (item.GetComponent<PlayTween>()) {
                    item.GetComponent<PlayTween>().startPlayTween = true;
                }
            }
        }
    }
    void Update () {
		
	}

    //点击播放动画
    void OnMouseDown() {
        foreach (var item in targets) {
            // clickPlayOnce uses the default wrap mode so the clip plays once; every other style
            // is switched to ping-pong first.
            if (animationStyle == GameEnum.AnimationStyle.clickPlayOnce) {
                item.GetComponent<Animation>().wrapMode = WrapMode.Default;
                item.GetComponent<Animation>().Play();
            } else {
                item.GetComponent<Animation>().wrapMode = WrapMode.PingPong;
                switch (animationStyle) {
                    case GameEnum.AnimationStyle.clickPlayTween:
                        if (item.GetComponent<Animation>().isPlaying) {
                            // Returns from the whole click, so targets after one that is still
                            // playing are left untouched.
                            return;
                        } else {
                            if (item.GetComponent<PlayTween>()) {
                                item.GetComponent<PlayTween>().startPlayTween = true;
                            }
                        }
                        break;
                    case GameEnum.AnimationStyle.canPause:
                        if (!item.GetComponent<Animation>().isPlaying) {
                            item.GetComponent<Animation>().Play();
                        } else {
                            item.GetComponent<Animation>().Stop();
                        }
                        break;
                }
            }
        }
    }
}
