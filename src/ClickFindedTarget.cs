/*
 * When clicked, hands this object to FindTargetController as found, but only if GameController
 * still lists its name as not found. Awake may first move it to one of its preset random
 * positions.
 */
using UnityEngine;
using GameScripts.Tools;

public class ClickFindedTarget : MonoBehaviour {

    [SerializeField]
    private Vector2[] randomPositions;

    private void Awake()
    {
        //添加随机位置处理， 也可以通过设置预设的方式
        if (randomPositions.Length > 0)
        {
            this.transform.localPosition = ArrayTools.Random(randomPositions);
        }
    }

    private void OnMouseDown()
    {
        Debug.Log("find target name : " + this.gameObject.name);
        if (GameController.IsTaskObjectNotFinded(this.transform.name))
        {
            FindTargetController.instance.SetTargetFinded(this.gameObject);
        }
    }
}
