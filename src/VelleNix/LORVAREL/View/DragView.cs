/*
 * Turns mouse input over a RectTransform into drag and click events by polling in Update. A press
 * inside the rect starts tracking. While the button is held, movement raises onDrag with the local
 * delta. Release raises onEndDrag and, if the pointer ended near where it was pressed, onClick.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace VelleNix.LORVAREL.View
{
    public class DragView : MonoBehaviour
    {
        private RectTransform _rectTransform;

        private bool _startDrag;
        
        private Vector2 _startTouchPos;
        
        private Vector2 _lastTouchPos;

        public event Action onBeginDrag;
        
        public event Action<Vector2> onDrag;
        
        public event Action onEndDrag;
        
        //击中这个物体 默认会执行一次 beginDrag drag enddrag三个函数。所以为了兼容这种情况要判断是否是click
        public event Action<GameObject> onClick; 
        
        void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
        }

        /// <summary>
        /// Kept apart from the polling in Update; it raises onDrag with the event system's screen
        /// delta rather than a local-space one.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            onDrag?.Invoke(eventData.delta);
        }

        private void Update()
        {
            Vector2 currentPos = Input.mousePosition;

            // Converted once per frame, so the press test, the drag deltas and the click distance
            // all use the rect's local units.
            Vector2 localMousePosition = _rectTransform.InverseTransformPoint(currentPos);
            
            bool isPress = Input.GetMouseButtonDown(0);

            bool isOnRect = _rectTransform.rect.Contains(localMousePosition);
            if(isPress && isOnRect)
            {
                _startDrag = true;
                _startTouchPos = localMousePosition;
                _lastTouchPos = localMousePosition;
                onBeginDrag?.Invoke();
            }
			
            if(_startDrag)
            {
                if (Input.GetMouseButton(0))
                {
                    var delta = localMousePosition - _lastTouchPos;
                    // A move of one unit or less is not reported, but _lastTouchPos still
                    // advances, so slow movement below that step per frame never adds up into a
                    // drag.
                    if (delta.sqrMagnitude > 1f)
                    {  
                        onDrag?.Invoke(delta);
                    }

                    _lastTouchPos = localMousePosition;
                }
                else
                {
                    onEndDrag?.Invoke();
                    _startDrag = false;
                    //是click
                    if ((_startTouchPos - localMousePosition).sqrMagnitude < 10f)
                    {
                        // Reached when the release point is less than about 3.16 local units from
                        // the press point (squared distance under 10), whatever path the pointer
                        // took in between.
                        onClick?.Invoke(gameObject);
                    }
                }
            }
        }
    }
}
