/*
 * Plays a sprite sequence on a UI Image, showing one frame per data.interval seconds and firing
 * timed events during each pass. OnEnable and Restart both go through Reset, which shows frame 0
 * and raises onStart. Update then adds frame time, fires due events and steps frames, clearing the
 * pass clock and event cursor whenever the index wraps to 0.
 */
using DG.Tweening;
using VelleNix.Script;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace VelleNix.LORVAREL.Components
{
    public class ImageFramePlayer : MonoBehaviour
    {
        public Image icon;
        [SerializeField]
        private FramePlayData data;
        private int _loopedCount;

        private int _currentIndex;

        private float _currentTime;
        private float _loopTime;
        private void OnEnable()
        {
            Reset();
        }

        public void Restart(FramePlayData data)
        {
            this.data = data;
            Reset();
        }

        private void Reset()
        {
            if (data.frames == null) return;
            _currentIndex = 0;
            _currentTime = 0;
            _loopTime = 0;
            _loopedCount = 0;
            data.EventIndex = 0;
            icon.sprite =data.frames[_currentIndex];
            data.onStart?.Invoke();
        }
        private void CheckEvents()
        {
            // Events fire in array order and stop at the first one not yet due, so eventDatas must
            // be sorted by time; the cursor is kept on data.EventIndex.
            while ( data.EventIndex< data.eventDatas.Length && _loopTime >= data.eventDatas[data.EventIndex].time)
            {
                data.eventDatas[data.EventIndex].eventHandle.Invoke();
                data.EventIndex++;
            }
        }

        private void Update()
        {
            if(data.frames == null||data.frames.Length == 0)return;
            _currentTime += UnityEngine.Time.deltaTime;
            _loopTime += UnityEngine.Time.deltaTime;
            CheckEvents();
            // Any time beyond interval is dropped when _currentTime is set back to 0.
            if (_currentTime > data.interval)
            {
                _currentIndex = (_currentIndex + 1) % data.frames.Length;
                icon.sprite = data.frames[_currentIndex];
                _currentTime = 0;
                if (_currentIndex == 0)
                {
                    _loopTime = 0;
                    data.EventIndex = 0;
                    // With loopCount 2 the sequence runs three passes before onComplete. If
                    // neither hide nor destroy is set, playback keeps cycling and onComplete fires
                    // again on every later wrap.
                    if (_loopedCount == data.loopCount)
                    {
                        data.onComplete?.Invoke();
                        if (data.hideWhenFinished) gameObject.SetActive(false);
                        if (data.destroyWhenFinished) Destroy(gameObject);
                    }
                    else
                    {
                        _loopedCount++;
                    }
                }
            }
        }
    }
}
