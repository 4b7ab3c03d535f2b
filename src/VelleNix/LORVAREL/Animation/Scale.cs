/*
 * Sets the object's local scale to from on Awake, then tweens it linearly to to over duration
 * seconds, repeating loopCount times in the loopType style.
 */
using DG.Tweening;
using VelleNix.Script;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace VelleNix.LORVAREL.Animation
{
    public class Scale:MonoBehaviour
    {
        [SerializeField]
        private Vector3 from;
        [SerializeField]
        private Vector3 to;
        [SerializeField]
        private float duration;
        [SerializeField]
        private int loopCount;
        [SerializeField]
        private LoopType loopType;
        private void Awake()
        {
            transform.localScale = from;
            // In DOTween a loopCount of -1 repeats forever.
            transform.DOScale(to, duration).SetLoops(loopCount, loopType).SetEase(Ease.Linear);
        }
    }
}
