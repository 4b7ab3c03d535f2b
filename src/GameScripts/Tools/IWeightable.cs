using VelleNix.LORVAREL;
using UnityEngine;

namespace GameScripts.Tools
{
    /// <summary>
    /// 权重活
    /// </summary>
    public interface IWeightable
    {
        /// <summary>
        /// 权重
        /// </summary>
        int Weight { get; }
    }
}
