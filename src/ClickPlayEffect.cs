/*
 * On a click, picks a random entry of effect, loads the prefab of the same name from Resources
 * under prefab/Effect, and spawns it at the point hit on the Default or Water layers. Update
 * destroys each spawned effect once its Animator finishes its first pass.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 该脚本地放在地图背景上-进行射线检测
/// </summary>
public class ClickPlayEffect : MonoBehaviour
{
    public GameObject[] effect;
    /// <summary>
    /// _animatorList and _objList are parallel: entry i of each belongs to the same spawned effect.
    /// </summary>
    private readonly List<Animator> _animatorList = new List<Animator>();
    private readonly List<GameObject> _objList = new List<GameObject>();

    private void OnMouseDown()
    {
        if (effect.Length == 0)
        {
            return;
        }

        int index = Random.Range(0, effect.Length);
        // A zero direction only hits colliders under the point. The mask limits the hits to
        // the Default and Water layers.
        RaycastHit2D hit2d = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, float.MaxValue, Layers.DEFAULT_MASK | Layers.WATER_MASK);
        if (hit2d.collider == null)
        {
            return;
        }

        var go = Instantiate(Resources.Load("prefab/Effect/" + effect[index].name), hit2d.point, transform.rotation) as GameObject;
        var animator = go.GetComponent<Animator>();
        _animatorList.Add(animator);
        _objList.Add(go);
    }

    void Update()
    {
        if (_animatorList.Count > 0)
        {
            for (int index = 0; index < _animatorList.Count; index++)
            {
                if (_animatorList[index].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0F)
                {
                    Destroy(_objList[index]);
                    _animatorList.Remove(_animatorList[index]);
                    _objList.Remove(_objList[index]);
                    // At most one finished effect is removed per frame; the return also ends the
                    // loop right after both lists shift.
                    return;
                }
            }
        }
    }
}
