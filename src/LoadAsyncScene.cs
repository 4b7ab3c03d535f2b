/*
 * Loads the scene at GlobalFunction.sceneId in the background and writes a percentage into the
 * "LoadingText" label. Activation is held back until the load reaches Unity's 0.9 mark.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadAsyncScene : MonoBehaviour
{
    Text progress;
    float progressValue = 0;
    AsyncOperation async;

    // Use this for initialization
    void Start ()
    {
        progress = GameObject.Find("LoadingText").GetComponent<Text>();
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        async = SceneManager.LoadSceneAsync(GlobalFunction.sceneId);
        async.allowSceneActivation = false;
        while (!async.isDone)
        {
            // While activation is held, Unity's progress stops at 0.9, so any value from 0.9 up is
            // shown as 100 %.
            if (async.progress < 0.9f)
            {
                progressValue = async.progress;
            }
            else
            {
                progressValue = 1.0f;
            }
            progress.text = ((int)(progressValue * 100f)).ToString() + " %";
            if (progressValue >= 0.9)
            {
                // This branch runs on every frame until isDone. So activation, keeping
                // GameController and SoundController alive, and starting the background sound all
                // repeat each frame until the scene switches.
                async.allowSceneActivation = true;
                DontDestroyOnLoad(GameObject.Find("GameController"));
                DontDestroyOnLoad(GameObject.Find("SoundController"));

                SoundController._instance.PlayBgSound(GlobalFunction.sceneId);
            }
            yield return null;
        }
    }

}
