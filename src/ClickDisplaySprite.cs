/*
 * On click, shows all children of this object for waitTime seconds while playing clip, then hides
 * them. Clicking again while they show hides them at once. Clicks that
 * GameController.CheckGuiRaycastObjects reports as over UI are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 点击制作方式  ：点击显现一个物体
/// 挂载到父物体上   子类要有显示的物体    eg：花
/// </summary>
public class ClickDisplaySprite : MonoBehaviour
{
    [Tooltip("等待时间")]
    public float waitTime = 1F;

    //声音
    [Tooltip("点击时播放的音效")]
    public AudioClip clip;

    private bool isClick;



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseDown()
    {
        if (GameController.CheckGuiRaycastObjects())
        {
            return;
        }

        //找到固定时间显示后关闭物体
        SoundController._instance.PlaySound(clip, gameObject);
        // isClick is true while the children show, so this decides between starting the display
        // and ending it.
        if (!isClick)
        {
            StartCoroutine("Ie");
        }
        else
        {
            StopCoroutine("Ie");
            isClick = false;
            ShowOrHideTarget(false);
        }
    }
    void OnDisable()
    {
        StopCoroutine(Ie());
    }
    /// <summary>
    /// 按照指定的方式，Sprite显示一会关闭
    /// </summary>
    /// <returns></returns>
    IEnumerator Ie()
    {
        isClick = true;
        if (this.transform.childCount > 0)
        {
            ShowOrHideTarget(true);
            //按固定时间暂停 （在这里控制显示时间）
            yield return new WaitForSeconds(waitTime);
            ShowOrHideTarget(false);
            isClick = false;
        }

    }

    void ShowOrHideTarget(bool show)
    {
        if (transform.childCount > 0)
        {
            foreach (Transform item in transform)
            {
                item.gameObject.SetActive(show);
            }
            // The box collider goes off after 0.02 seconds only when there are two or more
            // children. With one child it stays on.
            if (transform.childCount > 1)
            {
                TimerManager.Instance.AddDelayTimer("HideBoxCollider", 0.02F, delegate()
                {
                    GetComponent<BoxCollider2D>().enabled = !show;
                });
            }
          
        }
    }

}
