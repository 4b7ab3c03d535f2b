/*
 * Each click shows the next entry of sprites and plays clip. Once index reaches sprites.Length,
 * further clicks do nothing.
 */
using UnityEngine;

public class ChangeSpriteOneByOne : MonoBehaviour {


    public AudioClip clip;
    public Sprite[] sprites;
    private int index = 0;


    void OnMouseDown()
    {
        if (sprites.Length == 0)
        {
            return;
        }
        if (index < sprites.Length)
        {
            GetComponent<SpriteRenderer>().sprite = sprites[index];
            SoundController._instance.PlaySound(clip, gameObject);
            index += 1;
        }

    }
}
