/*
 * Moves a ScrollRect's content with the mouse wheel while the pointer is over this RectTransform,
 * on whichever axes are enabled. Each frame the mouse position is converted into this rect's local
 * space and tested against rect, which is measured from the pivot.
 */
using DG.Tweening;
using VelleNix.Script;
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace VelleNix.LORVAREL.Components
{
    public class TargetList:MonoBehaviour
    {
        [SerializeField]
        private Canvas canvas;
        [SerializeField]
        private ScrollRect scrollView;
        [SerializeField]
        bool isVertical;
        [SerializeField]
        bool isHorizonal;
        [SerializeField]
        float speed=10f;
        RectTransform rectTransform;
        void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
        }
        void Update()
        {
            Vector2 localMousePosition = ScreenToRectPos(Input.mousePosition);
            if (rectTransform.rect.Contains(localMousePosition))
            {
                float mouseScrollAxis = Input.GetAxis(UnityString.MouseScrollWheel);
                // A positive axis shifts content right horizontally and down vertically; with
                // speed 10, an axis reading of 0.1 moves it one unit.
                scrollView.content.anchoredPosition += new Vector2(isHorizonal?mouseScrollAxis * speed: 0, isVertical? -mouseScrollAxis * speed:0);
            }
        }

        Vector2 ScreenToRectPos(Vector2 screen_pos)
        {
            Vector2 rect_pos;
            // Camera-based canvases use Unity's projection. Otherwise the world position is
            // treated as screen pixels, and the offset is divided by lossyScale to undo scaling.
            if (canvas.renderMode != RenderMode.ScreenSpaceOverlay && canvas.worldCamera != null)
            {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screen_pos, canvas.worldCamera, out rect_pos);
            }
            else
            {
                var rect_center = rectTransform.position;
                rect_pos = screen_pos - new Vector2(rect_center.x, rect_center.y);
                var lossyScale = rectTransform.lossyScale;
                rect_pos = new Vector2(rect_pos.x / lossyScale.x, rect_pos.y / lossyScale.y);
            }
            return rect_pos;
        }
    }
}
