/*
 * Empty component whose Start holds only a note about Resources.Load and Resources.LoadAll.
 */
using UnityEngine;

public class 笔记 : MonoBehaviour {

    
    void Start () {
        
        //Resources.Load().还有Resources.LoadAll()","一个加载单一图片一个加载所有图片。
    }

    // Update is called once per frame
    void Update () {
		
    }
}
