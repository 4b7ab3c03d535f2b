using UnityEngine;
using VelleNix.Controller;

public class PlaySound : MonoBehaviour {
    [Tooltip("点击时播放的音效")]
    public AudioClip clip;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnMouseDown() {
        // Clicks that land on UI are ignored so sounds do not play through overlays.
        if (GameController.CheckGuiRaycastObjects())
            return;
        SoundController._instance.PlaySound(clip, gameObject);
    }
}
