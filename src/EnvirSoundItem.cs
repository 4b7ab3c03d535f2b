using UnityEngine;

/// <summary>
/// Per-source data written each frame by EnvirSoundController; radius sets how far from the camera
/// the sound is heard.
/// </summary>
public class EnvirSoundItem : MonoBehaviour
{
    // 声音音量
    public float horizontalAudioValue;
    public float verticalAudioValue;
    // 半径
    public float radius;

    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
    }
}
