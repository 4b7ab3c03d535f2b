/*
 * Moves the main camera to the map spot matching a click on a minimap box. While this component is
 * enabled, dragging on the camera controller is turned off. On mouse release it finds the box
 * under the cursor, converts the hit into fractions of the box's width and height, and lerps those
 * fractions between the controller's map borders.
 */
using UnityEngine;

namespace VelleNix.LORVAREL
{
    public class MiniMapLocator : MonoBehaviour
    {
        [SerializeField]
        private BoxCollider2D touchBox;

        [SerializeField] private Camera cam;

        [SerializeField] private CameraController camController;

        private void Awake()
        {
        }

        void OnEnable()
        {
            camController.EnableDrag = false;
        }

        private void OnDisable()
        {
            camController.EnableDrag = true;
        }

        void Update()
        {
            if (Input.GetMouseButtonUp(0))
            {
                var mousePoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                // Zero-length ray at the clicked world point acts as a point test on the
                // ColliderButton layer only.
                var hit = Physics2D.Raycast(cam.ScreenToWorldPoint(mousePoint), Vector2.zero,float.MaxValue,Layers.COLLIDER_BUTTON_MASK);
                if (hit.transform == touchBox.transform)
                {
                    var size = touchBox.size;
                    var camPos = cam.transform.localPosition;
                    // The hit is measured from this camera's position as the box centre and scaled
                    // to 0..1. For example, with width 4 and a hit 1 unit right of the camera, x =
                    // (2 + 1) / 4 = 0.75.
                    var point = new Vector2((size.x/2f+hit.point.x-camPos.x)/size.x,(size.y/2f+hit.point.y-camPos.y)/size.y);
                    Debug.Log($"{size}, {hit.point}, {point.x} {point.y}");
                    // Mathf.Lerp clamps its fraction, so a fraction outside 0..1 puts the camera
                    // on the nearest border.
                    camController.Cam.transform.localPosition = new Vector2(Mathf.Lerp(camController.mLeftMapBorder, camController.mRightMapBorder, point.x), Mathf.Lerp(camController.mBottomMapBorder, camController.mUpMapBorder, point.y));
                }
            }
        }
    }
}
