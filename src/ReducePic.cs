/*
 * Each click plays a sound and destroys the first child image until only num children remain;
 * Update then disables the BoxCollider2D so the clicks stop.
 */
using UnityEngine;

public class ReducePic : MonoBehaviour
{
    //留几张图片
    [Tooltip("最后留几张图片")]
    public int num = 1;
    //点击时播放的音效
    [Tooltip("点击时播放的音效")]
    public AudioClip clip;
    void Start()
    {
        transform.GetComponent<Collider2D>().isTrigger = true;
    }
    void Update()
    {
        //可点击图片不超过规定数量
        if (transform.childCount <= num)
        {
            //关闭碰撞
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }
    void OnMouseDown()
    {
        //音效
        SoundController._instance.PlaySound(clip, gameObject);
        //有图片正数
        if (transform.childCount != 0&&transform.childCount>num)
        {
            //删除第一张图片
            Destroy(transform.GetChild(0).gameObject);
        }
    }
}
