/*
 * Plays looping background music from bgMusic on the "SoundController" object's AudioSource, and
 * short clips on AudioSources it adds to other objects. PlaySound adds a source only when the
 * target has none and starts it at the item volume, or at 0 for Audit channels. A coroutine then
 * destroys that source after the clip's length. StopSound stops and removes it early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static SoundController _instance;
    
    AudioSource audioSource;
    float musicBgVolume;
    public AudioClip[] bgMusic;

    public float MusicBgVolume
    {
        get
        {
            return musicBgVolume;
        }

        set
        {
            // The setter ignores the assigned value and copies the source's current volume
            // instead.
            musicBgVolume = audioSource.volume;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        audioSource = GameObject.Find("SoundController").GetComponent<AudioSource>();
        audioSource.volume = GlobalFunction.soundBgVolume;
        audioSource.clip = bgMusic[0];
        audioSource.loop = true;
        // On Start, music plays only when the chapter index is below 1.
        if (GlobalFunction.ChapterId() < 1)
        {
            audioSource.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ChangeBgMusicValue(float value)
    {
        // Example: volume 0.95 plus value 0.1 is clamped to 1.0.
        audioSource.volume = Mathf.Clamp(audioSource.volume + value, 0.0f, 1.0f);
        // A playing clip is kept: changing it would cut the scene's music.
        if (!audioSource.isPlaying)
            audioSource.clip = bgMusic[0];
    }

    public void PlayBgSound(int sceneIndex)
    {
        audioSource = GameObject.Find("SoundController").GetComponent<AudioSource>();
        audioSource.volume = GlobalFunction.soundBgVolume;
        // Scenes 0 and 1 each use the clip at their own index in bgMusic. Any higher scene stops
        // the music.
        if (sceneIndex <= 1)
        {
            audioSource.clip = bgMusic[sceneIndex];
            audioSource.loop = true;
            audioSource.Play();
            Debug.Log("playsound");
            return;
        }
        audioSource.Stop();
    }

    public void PlaySound(AudioClip clip, GameObject gameObject)
    {
        // A target that already has an AudioSource is skipped, so clips never stack on the same
        // object.
        if (clip && !gameObject.GetComponent<AudioSource>())
        {
            AudioSource audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.clip = clip;
            if(!audioSource.isPlaying)
            {
                audioSource.Play();
                audioSource.volume = GameController._instance.channelType.HasFlag(ChannelType.Audit) ? 0 : GlobalFunction.soundItemVolume;
                StartCoroutine(RemoveSourceAfterClip(clip, gameObject));
            }
        }
    }
    public void StopSound(GameObject gameObject)
    {
        if (gameObject.GetComponent<AudioSource>())
        {
            gameObject.GetComponent<AudioSource>().Stop();
            AudioSource.Destroy(gameObject.GetComponent<AudioSource>());
        }
    }

    private IEnumerator RemoveSourceAfterClip(AudioClip clip, GameObject gameObject)
    {
        AudioSource audioSource = gameObject.GetComponent<AudioSource>();
        // The coroutine waits the clip's length in seconds, then destroys the source it read
        // before waiting.
        yield return new WaitForSeconds(clip.length);
        AudioSource.Destroy(audioSource);
        StopCoroutine(RemoveSourceAfterClip(clip, gameObject));
    }
}
