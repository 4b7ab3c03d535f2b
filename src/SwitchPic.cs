/*
 * When the object is clicked and exactly two SpriteRenderers exist on it and its children, shows
 * the second picture for 等待时间 seconds, then switches back to the first.
 */
using UnityEngine;
using System.Collections;/*需导入这个类*/
 
public class SwitchPic : MonoBehaviour  
{
    //图片可以是一张或者多张
    //创建图片序列
    private SpriteRenderer[] 图片序列;
    //切换图片之间的等待时间
    public float 等待时间 = 1;
 
    // Use this for initialization
    void Start()
    {
        //获得该物体下所有的子物体组成一个图片序列
        图片序列 = GetComponentsInChildren<SpriteRenderer>();
 
        //如果是所有的子物体大于或者等于两个时，初始显示图片序列的第一张和第二张
        if(图片序列.Length >= 2)
        {
            图片序列[0].enabled = true;
            图片序列[1].enabled = false;
        }
    }
 
    // Update is called once per frame
    void Update()
    {
     
    }
     
    //当点击鼠标左键时
    void OnMouseDown()
    {
        print(66);
        //当子节点数量是两张，正好能够左右切换
        if (图片序列.Length == 2)
        {
            //执行切换
            StartCoroutine(SwitchAPic ());
        }
    }
 
    //左右切换图片循环体
    IEnumerator SwitchAPic() 
    {
        //切换图片
        图片序列[0].enabled = false;
        // Each click starts its own coroutine, so the first picture returns when the earliest
        // pending wait ends.
        图片序列[1].enabled = true;
        //切换图片之间的时间间隔
        yield return new WaitForSeconds(等待时间);
        图片序列[0].enabled = true;
        图片序列[1].enabled = false;
    }
}
