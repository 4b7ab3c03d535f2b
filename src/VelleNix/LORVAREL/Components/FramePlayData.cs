/*
 * Holds the settings for one sprite-sequence animation: the frames, the interval between frames,
 * start and completion UnityEvents, events keyed to times, and whether to hide or destroy when
 * finished. EventIndex is NonSerialized, so it keeps only runtime state.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using LitJson;

namespace VelleNix.LORVAREL.Components
{
    /// <summary>
    /// 序列帧动画播控数据
    /// </summary>
    [System.Serializable]
    public struct FramePlayData
    {
        //序列帧播放完成事件
        public UnityEvent onComplete;
        //开始序列帧播放事件
        public UnityEvent onStart;
        //序列帧Image数组
        public Sprite[] frames;
        //关键帧触发事件表
        public EventData[] eventDatas;
        //播完希望隐藏？
        public bool hideWhenFinished;
        //播完希望销毁？
        public bool destroyWhenFinished;
        //下一帧切换间隔
        public float interval;
        /// <summary>
        /// As the tooltip states, -1 requests endless looping, while a positive count sets the
        /// number of loops before the animation returns to the cache pool.
        /// </summary>
        [Tooltip("循环指定次数后自动放回缓存池,-1代表无限循环")]
        public int loopCount;
        /// <summary>
        /// 当前帧事件表角标
        /// </summary>
        [NonSerialized]
        public int EventIndex;
        /// <summary>
        /// 关键帧触发事件表
        /// </summary>
        [System.Serializable]
        public struct EventData
        {
            //触发事件
            public UnityEvent eventHandle;
            //触发时间
            public float time;
        }
    }
}
