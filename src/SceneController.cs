/*
 * Switches scenes. Indices above 1 go through "LoadingScene", which then loads
 * GlobalFunction.sceneId in the background. Indices 0 and 1 load directly, and 1 also starts its
 * background music.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    public static SceneController _instance;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

	// Use this for initialization
	void Start () {
		
	}

    public void ChangeScene(int sceneIndex)
    {
        if (sceneIndex > 1)
        {
            SceneManager.LoadScene("LoadingScene");
        }
        else
        {
            SceneManager.LoadScene(sceneIndex);
            if (sceneIndex == 1)
            {
                SoundController._instance.PlayBgSound(sceneIndex);
            }
        }
            
        // GameController and SoundController are kept alive across the change.
        DontDestroyOnLoad(GameObject.Find("GameController"));
        DontDestroyOnLoad(GameObject.Find("SoundController"));

        // This is set after LoadScene is called. LoadScene completes on the next frame, so the
        // loading scene's Start already sees the new value.
        GlobalFunction.sceneId = sceneIndex;
    }
}
