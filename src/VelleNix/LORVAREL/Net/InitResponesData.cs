using LitJson;
using UnityEngine;
using Random = UnityEngine.Random;

//json结构体定义
namespace VelleNix.LORVAREL.Net
{
    /// <summary>
    /// 初始化响应对象
    /// </summary>
    [System.Serializable]
    public struct InitResponesData
    {
        //请求结果
        public InitData result;
    }
}
