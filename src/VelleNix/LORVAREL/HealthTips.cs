/*
 * Shows a notice whose confirm button can close it only after a countdown. Each enable or Setup
 * restarts the countdown and clears the button's listeners, and the label shows the remaining
 * seconds once a second. When time runs out, the label drops the seconds and the close handler is
 * attached.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VelleNix.LORVAREL
{
    public class HealthTips : MonoBehaviour
    {
        [SerializeField] private int countDownTime;

        [SerializeField] private Text textOnBtn;

        [SerializeField] private Button btnSure;

        [SerializeField] private Text textContent;

        private int _restTime;

        private void OnEnable()
        {
            StartCountDown(countDownTime);
        }

        private void StartCountDown(int duration)
        {
            _restTime = duration;
            textOnBtn.text = $"确定 ({_restTime}秒)";
            // Clearing the listeners leaves the button inert until CountDown attaches OnClickSure,
            // and restarting never stacks duplicate handlers.
            btnSure.onClick.RemoveAllListeners();
            CancelInvoke(nameof(CountDown));
            InvokeRepeating(nameof(CountDown), 1, 1);
        }

        public void Setup(string content, int duration)
        {
            gameObject.SetActive(true);
            textContent.text = content;
            // If the object was inactive, SetActive has already run OnEnable with countDownTime.
            // This call restarts the countdown with duration and cancels that earlier repeat.
            StartCountDown(duration);
        }

        private void CountDown()
        {
            _restTime--;
            if (_restTime <= 0)
            {
                _restTime = 0;
                textOnBtn.text = $"确定";
                btnSure.onClick.AddListener(OnClickSure);
                CancelInvoke(nameof(CountDown));
            }
            else
            {
                textOnBtn.text = $"确定 ({_restTime}秒)";
            }
        }

        private void OnClickSure()
        {
            gameObject.SetActive(false);
        }
    }
}
