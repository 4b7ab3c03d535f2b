/*
 * Adds two tools to a chapter's canvas. The first is a Magnifier panel whose button switches
 * between two sprites through AlterImage and which carries count, remaining-time and intro labels.
 * The second is a minimap built under an inactive root object, with its own camera, a touch
 * collider and a MiniMapLocator whose private fields are filled by reflection. A Map toggle on the
 * canvas gets one persistent call to that root's SetActive, so the minimap stays hidden until the
 * toggle acts on it.
 */
using UnityEngine;
using UnityEngine.UI;
using VelleNix.LORVAREL;
using VelleNix.LORVAREL.Components;

namespace Example
{
    public static partial class Scenes
    {
        // The magnifier at the bottom left; the minimap at the top right, opened by its toggle.
        static partial void ChapterTools(Transform canvas)
        {
            // The panel is 200 by 240, placed 800 left of and 400 below the canvas centre, and the
            // button and labels below are its children.
            var magnifier = Ui<Image>("Magnifier", canvas, -800, -400, 200, 240).gameObject.AddComponent<Magnifier>();
            magnifier.updateInterval = 120;
            // The button's Image starts on magnifier1, which is also the first of the two sprites
            // AlterImage is given.
            magnifier.btn = Btn("magnifierBtn", magnifier.transform, 0, 0);
            magnifier.btn.GetComponent<Image>().sprite = Sprite("Effect/magnifier1");
            magnifier.alterIcon = magnifier.btn.gameObject.AddComponent<AlterImage>();
            magnifier.alterIcon.image = magnifier.btn.GetComponent<Image>();
            magnifier.alterIcon.sprites = new[] { Sprite("Effect/magnifier1"), Sprite("Effect/magnifier2") };
            magnifier.textCount = Label("magnifierCount", magnifier.transform, 60, -40);
            magnifier.textRestTime = Label("magnifierTime", magnifier.transform, 0, 60);
            magnifier.textIntro = Label("magnifierIntro", magnifier.transform, 0, 100);

            // Camera.main must already exist here or GetComponent throws; the borders span -10 to
            // 10 across and -6 to 6 up, a 20 by 12 area.
            var controller = Camera.main.GetComponent<CameraController>();
            controller.mLeftMapBorder = -10;
            controller.mRightMapBorder = 10;
            controller.mUpMapBorder = 6;
            controller.mBottomMapBorder = -6;
            // Made with no parent, so it is a scene root rather than part of the canvas, and it
            // starts inactive.
            GameObject map = Node("MiniMap", null);
            map.SetActive(false);
            var cam = Add<Camera>("MiniMapCamera", map.transform);
            // The camera and the collider both sit 100 below the root; from z -10 the camera looks
            // along +z onto the collider's area.
            cam.transform.localPosition = new Vector3(0, -100, -10);
            // An orthographic size of 6 is a half-height, so the view is 12 tall, matching the
            // 12-unit height of the map borders and the collider.
            cam.orthographicSize = 6;
            // The viewport starts at 78% across and 70% up and is a fifth of the screen each way,
            // so it ends at 98% and 90%, near the top right.
            cam.rect = new Rect(0.78f, 0.7f, 0.2f, 0.2f);
            var box = Add<BoxCollider2D>("touchBox", map.transform);
            box.gameObject.layer = Layers.COLLIDER_BUTTON_INT;
            box.transform.localPosition = new Vector3(0, -100, 0);
            box.size = new Vector2(20, 12);
            var locator = map.AddComponent<MiniMapLocator>();
            Set(locator, "touchBox", box);
            Set(locator, "cam", cam);
            Set(locator, "camController", controller);
            Toggle toggle = Ui<Image>("mapToggle", canvas, 730, 180).gameObject.AddComponent<Toggle>();
            Label("mapText", toggle.transform, 0, 0, "Map");
            Persistent(toggle.onValueChanged, map, "SetActive");
        }
    }
}
