using UnityEngine;

/// <summary>
/// 动画过度需继承该父类
/// </summary>
public class BaseAni : MonoBehaviour {

    /// <summary>
    /// Base for the click-driven animation scripts, holding the clip and the two style selectors
    /// they switch on.
    /// </summary>
    public AudioClip clip;

    [Tooltip("该动画是否需要循环")]
    /// <summary>
    /// 动画播放的类型
    /// </summary>
    public GameEnum.AnimationStyle animationStyle;
    public GameEnum.AnimatorStyle animatorStyle;



    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

}
