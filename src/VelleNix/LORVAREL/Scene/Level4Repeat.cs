/*
 * Settings screen that starts a level with values typed into input fields. Start links the slider
 * to its label and syncs the label once. EnterGame copies the parsed speeds and a countdown into
 * GameController, then switches scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace VelleNix.LORVAREL.Scene
{
    public class Level4Repeat:MonoBehaviour{
        public Slider levelId;
        public Text textlevelId;
        public InputField moveSpeed;

        public InputField farSpeed;

        public InputField timeDown;
        public void Start()
        {
            levelId.onValueChanged.AddListener(OnValueChanged);
            OnValueChanged(levelId.value);
        }

        public void EnterGame()
        {
            // Speed text that does not parse leaves GameController's existing value unchanged.
            if (float.TryParse(moveSpeed.text, out float moveSpeedValue))
            {
                GameController._instance.MoveSpeed = moveSpeedValue;
            }
            if (float.TryParse(farSpeed.text, out float farSpeedValue))
            {
                GameController._instance.FarSpeed = farSpeedValue;
            }

            if (int.TryParse(timeDown.text, out int timedownVal))
            {
                // The input is in minutes: 15 gives 900, the same as the fallback below.
                GameController._instance.timedown = timedownVal*60;
                // The scene index is one above the floored slider value shown in the label, so
                // slider 3 loads scene 4.
                SceneController._instance.ChangeScene(Mathf.FloorToInt(levelId.value+1));
            }
            else
            {
                GameController._instance.timedown =900;
                SceneController._instance.ChangeScene(Mathf.FloorToInt(levelId.value+1));
            }
        }

        private void OnValueChanged(float value)
        {
            textlevelId.text = string.Format("关卡编号： {0}",Mathf.FloorToInt(value));
        }
    }
}
