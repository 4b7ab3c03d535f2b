/*
 * Builds scene 1, the level select, and the loading scene. The level select gets a tagged main
 * camera, a SelectGateController and a full-screen SelectGateView. The view is given a horizontal
 * scroll view, its scrollbar, its content parent, a DragView and a background sprite. The loading
 * scene gets only a label and a LoadAsyncScene object.
 */
using UnityEngine;
using UnityEngine.UI;
using VelleNix.LORVAREL.View;

namespace Example
{
    public static partial class Scenes
    {
        // Scene 1: the level select.
        static void SelectGate()
        {
            Transform canvas = Canvas();
            // Camera.main finds a camera by the MainCamera tag, so this tag is what lets Program
            // read this camera for click positions.
            Node("Main Camera", null, typeof(Camera)).tag = "MainCamera";
            Node("SelectGateController", null).AddComponent<SelectGateController>();

            var view = Ui<Image>("SelectGateView", canvas, 0, 0, 1920, 1080).gameObject.AddComponent<SelectGateView>();
            view.closeBtn = Btn("CloseBtn", view.transform, 860, 480);
            ScrollRect scroll = Ui<ScrollRect>("Scroll View", view.transform, 0, 0, 1920, 700);
            Transform viewport = Ui<Image>("Viewport", scroll.transform, 0, 0, 1920, 700).transform;
            // Content sits inside the viewport, and the same transform is given to the view as its
            // parent.
            scroll.content = (RectTransform)Node("Content", viewport, typeof(RectTransform)).transform;
            scroll.horizontalScrollbar = Ui<Image>("Scrollbar Horizontal", view.transform, 0, -420, 1600, 20).gameObject.AddComponent<Scrollbar>();
            view.scrollView = scroll;
            view.parent = scroll.content;
            view.dragView = scroll.gameObject.AddComponent<DragView>();
            view.horizontalScrollbar = scroll.horizontalScrollbar;
            view.bgSprite = Node("bgSprite", null, typeof(SpriteRenderer));
            view.ratio = 0.001f;
        }

        // The loading scene between the level select and a chapter.
        static void Loading()
        {
            Transform canvas = Canvas();
            Label("LoadingText", canvas, 0, -400);
            Node("LoadAsyncScene", null).AddComponent<LoadAsyncScene>();
        }
    }
}
