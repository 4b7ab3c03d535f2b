/*
 * Each frame this object moves onto the main camera and sets the volume of every object tagged as
 * an ambient sound. The volume has two parts. The horizontal part falls as the camera's 2D
 * distance to the source grows. The vertical part falls as the camera's orthographic size grows
 * from its near size toward its far size. The sum of both parts is scaled by the global background
 * volume. Sources are found once in Start, so objects that gain the tag later are never updated.
 */
using UnityEngine;

public class EnvirSoundController : MonoBehaviour
{
    GameObject[] envirSoundTargets;
    GameObject cameraObj;
    Camera camera;
    CameraController cameraController;
    float orthographicSize;
    // 相机远距离时相机大小
    float cameraFarSize;
    // 相机近距离时相机大小
    float cameraNearSize;
    // 气氛音效声音物品的系数
    public float horizontalRatio;
    public float veiticalRatio;

    // Use this for initialization
    void Start ()
    {
        envirSoundTargets = GameObject.FindGameObjectsWithTag(Tags.ENVIR_SOUND);
        cameraObj = GameObject.Find("Main Camera");
        camera = cameraObj.GetComponent<Camera>();
        cameraController = cameraObj.GetComponent<CameraController>();
        cameraFarSize = cameraController.mCameraFarSize;
        cameraNearSize = cameraController.mCameraNearSize;
    }
	
	// Update is called once per frame
	void Update ()
    {
        orthographicSize = camera.orthographicSize;
        transform.position = cameraObj.transform.position;
        for (int i = 0; i < envirSoundTargets.Length; i++)
        {
            float distance = Vector2.Distance(transform.position, envirSoundTargets[i].transform.position);
            float radius = envirSoundTargets[i].GetComponent<EnvirSoundItem>().radius;
            if (distance < radius)
            {
                // Example: horizontalRatio 0.5, radius 10 and distance 4 give 0.5 - 0.4 * 0.5 =
                // 0.3, which falls to 0 at the edge of the radius.
                envirSoundTargets[i].GetComponent<EnvirSoundItem>().horizontalAudioValue = horizontalRatio - distance / radius * horizontalRatio;
                // Example: near size 5, far size 15, current size 10 and veiticalRatio 0.5 give
                // 0.5 - 0.5 * 0.5 = 0.25, so zooming out to the far size lowers this part to 0.
                envirSoundTargets[i].GetComponent<EnvirSoundItem>().verticalAudioValue = veiticalRatio - (orthographicSize - cameraNearSize) / (cameraFarSize - cameraNearSize) * veiticalRatio;
                if (!envirSoundTargets[i].GetComponent<AudioSource>().isPlaying)
                {
                    envirSoundTargets[i].GetComponent<AudioSource>().Play();
                }
                envirSoundTargets[i].GetComponent<AudioSource>().volume = (envirSoundTargets[i].GetComponent<EnvirSoundItem>().horizontalAudioValue + envirSoundTargets[i].GetComponent<EnvirSoundItem>().verticalAudioValue) * GlobalFunction.soundBgVolume;
            }
            else
            {
                // Outside the radius the volume comes only from the distance past the edge and the
                // vertical ratio. Example: ratio 0.5 and 0.3 units past the edge give 0.5 - 0.15 =
                // 0.35 times the global volume. AudioSource clamps a negative result to 0, so on
                // the next frame the else branch stops the source.
                if(envirSoundTargets[i].GetComponent<AudioSource>().volume > 0)
                {
                    envirSoundTargets[i].GetComponent<AudioSource>().volume = (veiticalRatio - (distance - radius) * veiticalRatio) * GlobalFunction.soundBgVolume;
                }
                else
                {
                    envirSoundTargets[i].GetComponent<AudioSource>().Stop();
                    envirSoundTargets[i].GetComponent<AudioSource>().volume = 0;
                }
            }
        }
    }
}
