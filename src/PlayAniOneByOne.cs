/*
 * Plays the children's Animation clips one per click, in array order, after Start sets each
 * child's initial visibility from the matching show entry.
 */
using UnityEngine;

public class PlayAniOneByOne : MonoBehaviour {
	public GameObject[] child;
	public bool[] show;
	private int index = 0;
	// Use this for initialization
	void Start () {
		for(int i =0; i < child.Length; i++){
			 child[i].SetActive(show[i]);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnMouseDown(){
		if(index >= child.Length){
			return;
		}else{
			// A click is ignored while that child is already playing, and index stays put.
			if(!child[index].GetComponent<Animation>().isPlaying){
				if(!child[index].activeInHierarchy)
				child[index].SetActive(true);
				child[index].GetComponent<Animation>().Play();
				index++;
			}
		}
	}
}
