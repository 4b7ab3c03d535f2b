/*
 * Starts the Animators of target one after another. Start disables them all, then a coroutine
 * waits delayTime[i] before enabling target[i]. The waits add up, so delays 1 and 2 enable the
 * second Animator 3 seconds after start. delayTime needs at least as many entries as target.
 */
using UnityEngine;
using System.Collections;

public class DelayPlayAnimator : MonoBehaviour
{

    [Tooltip("携带帧动画物体")]
    public GameObject[] target;
    [Tooltip("等待时间")]
    public float[] delayTime;

    // Use this for initialization
	void Start ()
	{
	    foreach (GameObject t in target)
	    {
	        if (t.GetComponent<Animator>())
	        {
	            t.GetComponent<Animator>().enabled = false;
	        }
	    }
        StartCoroutine(DelayPlayAni());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator DelayPlayAni()
    {
        for (int i = 0; i < target.Length; i++)
        {
            yield return new WaitForSeconds(delayTime[i]);
            if (target[i].GetComponent<Animator>())
                target[i].GetComponent<Animator>().enabled = true;
        }
    }
}
