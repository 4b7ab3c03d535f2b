using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds lists of children and does nothing on tap.
/// </summary>
public class ChangeStage : MonoBehaviour
{
    //如果对象带有碰撞机
    public List<GameObject> childCollider = new List<GameObject>();

    //如果带有图片
    public List<GameObject> childSprite = new List<GameObject>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseDown()
    {

    }

}
