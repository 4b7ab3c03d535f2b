/*
 * A MonoBehaviour base class whose public Awake does nothing.
 */
using UnityEngine;

namespace VelleNix.LORVAREL.View
{
    public class ViewBase : MonoBehaviour
    {
        public void Awake()
        {
            
        }
    }
}
