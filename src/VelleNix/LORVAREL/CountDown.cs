/*
 * Counts whole seconds down on a Text label and runs a callback when the count reaches zero.
 * StartCountDown shows the start value, then InvokeRepeating calls the parameterless UpdateTime
 * once a second. That method steps the count down by one through the public overload, which
 * formats and displays the value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace VelleNix.LORVAREL
{
    public class CountDown : MonoBehaviour
    {
        public Text text;
        
        private int _time;

        private Action _onComplete;

        public int time => _time;

        public void StartCountDown(int timedown, Action onComplete)
        {
            UpdateTime(timedown);
            _onComplete = onComplete;
            // Cancelling first stops an earlier countdown from also ticking, which would double
            // the rate.
            CancelInvoke(nameof(UpdateTime));
            InvokeRepeating(nameof(UpdateTime),0f, 1f);
        }
        
        public void StopCountDown()
        {
            CancelInvoke(nameof(UpdateTime));
        }
        
        void UpdateTime()
        {
            UpdateTime(_time - 1);
        }

        public void UpdateTime(int time)
        {
            _time = time;
            text.text = Time.FormatTime(_time);
            // Only an exact 0 completes the countdown. The callback runs before the repeat is
            // cancelled.
            if (time == 0)
            {
                _onComplete?.Invoke();
                CancelInvoke(nameof(UpdateTime));
            }
        }
    }
}
