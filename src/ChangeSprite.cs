/*
 * Toggles an object on click between a resting sprite, sprite[0], and an active sprite, sprite[1],
 * shown for waitTime seconds. A click while idle starts the Enumerator coroutine, which swaps the
 * sprite and applies the changeSprStyle effect: Door disables the box collider, Box shows the
 * children, and BirdMouth shows the first child. A click while active, or the end of the wait,
 * restores sprite[0] and calls ToReset. ToReset clears isOn, hides the children except for
 * BirdMouth, and re-enables the collider. Start hides the children first.
 */
using UnityEngine;
using System.Collections;

public class ChangeSprite : MonoBehaviour {

    [Tooltip("等待时间")]
    public float waitTime = 1F;

    //声音
    [Tooltip("点击时播放的音效")]
    public AudioClip clip;

    public Sprite[] sprite;
    private bool isOn;
    public ChangeSprStyle changeSprStyle;


    void Awake()
    {
        // The collider becomes a trigger, so it takes part in no physical collisions.
        transform.GetComponent<Collider2D>().isTrigger = true;
    }

    void Start()
    {
        ShowOrHideChild();//如果子物体存在，初始化隐藏子物体
    }

	// Update is called once per frame
	void Update () {
	    
	}

    void OnMouseDown()
    {
        // When GameController.CheckGuiRaycastObjects returns true, the click is dropped before any
        // sound plays.
        if (GameController.CheckGuiRaycastObjects())
        {
            Debug.Log("clickui");
            return;
        }

        //找到固定时间显示后关闭物体
        SoundController._instance.PlaySound(clip, gameObject);
       

        if (!isOn)
        {
            StartCoroutine("Enumerator");
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = sprite[0];
            ToReset();
        }
    }
 
    void OnDestroy()
    {
        StopCoroutine(Enumerator());
    }

    void OnDisable()
    {
        StopCoroutine(Enumerator());
    }
    /// <summary>
    /// 按照指定的方式，Sprite显示一会收起
    /// </summary>
    /// <returns></returns>
    IEnumerator Enumerator()
    {
        isOn = true;
        SpriteRenderer s = GetComponent<SpriteRenderer>();
        s.sprite = sprite[1];
        switch (changeSprStyle)
        {
            case ChangeSprStyle.Door:
                // The box collider is switched off after a 0.02 second delay through TimerManager,
                // not at once.
                TimerManager.Instance.AddDelayTimer("HideCollider", 0.02F, delegate()
                { GetComponent<BoxCollider2D>().enabled = false; });
                break;
            case ChangeSprStyle.Box:
                ShowOrHideChild(true);//开启子物体的显示范围
                break;
            case ChangeSprStyle.BirdMouth:
                ShowChild();
                break;
            default:
                break;
        }
     

        //按固定时间暂停 （在这里控制显示时间）
        yield return new WaitForSeconds(waitTime);
        s.sprite = sprite[0];

        ToReset();
    }


    /// <summary>
    ///显示或隐藏子物体  一会再将子物体相继关闭
    /// </summary>
    void ShowOrHideChild(bool show = false)
    {
        if (transform.childCount > 0)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(show);
            }

            // With show true the children appear and the box collider goes off after 0.02 seconds;
            // with false they hide and it comes back on.
            TimerManager.Instance.AddDelayTimer("HideBoxCollider", 0.02F, delegate()
                {
                    GetComponent<BoxCollider2D>().enabled = !show;
                });
        }
    }

    /// <summary>
    /// 鸟叫 自身显示的资源， 不需要关闭
    /// </summary>
    void ShowChild()
    {
        // Only the first child is used, and it is never hidden again, so this style needs at least
        // one child.
        if (!transform.GetChild(0).gameObject.activeInHierarchy)
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }
    

    void ToReset()
    {
        isOn = false;
        //子物体状态BirdMouth不需要关闭
        if (changeSprStyle != ChangeSprStyle.BirdMouth)
        {
            ShowOrHideChild(false);//关闭子物体的显示范围
        }
        GetComponent<BoxCollider2D>().enabled = true;
        StopCoroutine("Enumerator");

    }
}
