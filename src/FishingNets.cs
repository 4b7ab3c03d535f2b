/*
 * Reveals this object's children one per click, sliding each from its local position by 0.53 right
 * and 1.2 up over durationTime; once every child is shown, clicks do nothing. Start hides the
 * objects in objs.
 */
using UnityEngine;
using DG.Tweening;


public class FishingNets : MonoBehaviour {
	public float durationTime = 0.5f;
	public GameObject[] objs;
	private int index = 0;

	// Use this for initialization
	void Start () {
		foreach(var obj in objs){
			obj.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnMouseDown(){
		if(transform.childCount > 0 && index < transform.childCount){
			Vector3 localPos = transform.GetChild(index).localPosition;
			transform.GetChild(index).gameObject.SetActive(true);
			transform.GetChild(index).DOLocalMove(new Vector3(localPos.x + 0.53f, localPos.y + 1.2f, localPos.z), durationTime);
			index++;
		}
	}
}
