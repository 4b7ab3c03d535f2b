/*
 * Plays clickClip through the attached AudioSource whenever a UI pointer click reaches this
 * object. Start turns off playOnAwake, so the source stays silent until clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(AudioSource))] //声音播放组件需求
public class ClickBtnSound : MonoBehaviour, IPointerClickHandler
{

    public AudioClip clickClip;
    private AudioSource audioSource;

    //需要实现此接口方法
    public void OnPointerClick(PointerEventData eventData)
    {
        PlayAudio(clickClip);
    }

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.playOnAwake = false;
    }

    //播放声音
    void PlayAudio(AudioClip ac)
    {
        if (ac == null)
        {
            Debug.LogError(name + ":audioClip is Null !");
        }
        audioSource.PlayOneShot(ac);
    }

}
