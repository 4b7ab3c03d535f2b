/*
 * Adds the Level4Repeat pack's extra UI and does nothing for any other pack. On the main menu it
 * adds a panel with a level slider, three input fields and an Enter button whose persistent call
 * runs EnterGame. In a chapter it adds a countdown and a hidden TimeOver panel and hands both to
 * the canvas's TargetView.
 */
using UnityEngine;
using UnityEngine.UI;
using VelleNix.LORVAREL;
using VelleNix.LORVAREL.Components;
using VelleNix.LORVAREL.Scene;

namespace Example
{
    public static partial class Scenes
    {
        // The timed pack's entry panel on the left of scene 0: level, camera speeds, minutes.
        static partial void MenuExtras(Transform canvas)
        {
            if (Options.Pack != PackType.Level4Repeat) return;
            var repeat = Ui<Image>("Level4Repeat", canvas, -650, 0, 400, 500).gameObject.AddComponent<Level4Repeat>();
            repeat.levelId = Ui<Slider>("levelId", repeat.transform, 0, 180, 300, 30);
            // With whole numbers on, the slider picks one of the ten levels from 1 to 10 and
            // starts at 1.
            repeat.levelId.minValue = 1;
            repeat.levelId.maxValue = 10;
            repeat.levelId.wholeNumbers = true;
            repeat.levelId.value = 1;
            repeat.textlevelId = Label("textlevelId", repeat.transform, 0, 130);
            repeat.moveSpeed = Ui<InputField>("moveSpeed", repeat.transform, 0, 60);
            repeat.farSpeed = Ui<InputField>("farSpeed", repeat.transform, 0, 0);
            repeat.timeDown = Ui<InputField>("timeDown", repeat.transform, 0, -60);
            Button enter = Btn("enterBtn", repeat.transform, 0, -180, "enterText", "Enter");
            Persistent(enter.onClick, repeat, "EnterGame");
        }

        // The countdown at the top left and the inactive time-over panel, wired to the target list.
        static partial void ChapterTimer(Transform canvas)
        {
            if (Options.Pack != PackType.Level4Repeat) return;
            // Transform.Find with a plain name looks only at direct children, so TargetView must
            // already be a child of this canvas; otherwise Find gives null and GetComponent
            // throws.
            var view = canvas.Find("TargetView").GetComponent<TargetView>();
            view.countDown = Ui<CountDown>("CountDown", canvas, -800, 480);
            view.countDown.text = Label("countDownText", view.countDown.transform, 0, 0);
            view.timeOver = Ui<Image>("TimeOver", canvas, 0, 0, 800, 500).gameObject.AddComponent<TimeOver>();
            view.timeOver.textCount = Label("textCount", view.timeOver.transform, 0, 60);
            view.timeOver.btnRestart = Btn("btnRestart", view.timeOver.transform, 0, -120, "restartText", "Restart");
            // Deactivated only after its children are built, so TimeOver stays hidden until
            // TargetView's countdown calls its Show.
            view.timeOver.gameObject.SetActive(false);
        }
    }
}
