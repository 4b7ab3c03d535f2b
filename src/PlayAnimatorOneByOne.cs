/*
 * Hides all children at Start, then after the first click shows them in turn, moving on once each
 * Animator's layer 0 passes the end of its first cycle.
 */
using UnityEngine;

public class PlayAnimatorOneByOne : MonoBehaviour {
	int index= 0;
	// Use this for initialization
	bool play;
	void Start () {
		if(transform.childCount > 0){
			for(int i = 0; i < transform.childCount; i++){
				transform.GetChild(i).gameObject.SetActive(false);
			}

		}
	}
	
	// Update is called once per frame
	void Update () {
		if(play){
			if(index < transform.childCount){
				transform.GetChild(index).gameObject.SetActive(true);
			    if(transform.GetChild(index).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
			    index++;
			}
		}
	}
	void OnMouseDown(){
		// Never cleared, so the sequence runs through once.
		play = true;
	}
}
