/*
 * Shows a dialog with immediate-mode GUI and gives the caller a Task that completes with true or
 * false when a button is pressed. Show stores the texts, creates a new TaskCompletionSource and
 * sets show. OnGUI then draws the window each frame until a button completes the task and hides
 * it. The static instance field holds the most recently awakened MessageBox.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace VelleNix.LORVAREL.View
{
    public class MessageBox : MonoBehaviour
    {
        public static MessageBox instance;

        private void Awake()
        {
            instance = this;
        }

        private bool show;

        /// <summary>
        /// Computes a 200x300 window centred on the screen size read when the component is created.
        /// </summary>
        private Rect windowRect = new Rect((Screen.width - 200) / 2, (Screen.height - 300) / 2, 200, 300);

        private string message;

        private string yesContent;

        private string noContent;

        private TaskCompletionSource<bool> taskCompletionSource;

        void OnGUI()
        {
            if (show)
            {
                windowRect = GUI.Window(0, windowRect, DialogWindow,"Game Over");
            }
        }
        
        void DialogWindow(int windowID)
        {
            // Controls stack downward 25 pixels apart, and each part is drawn only when its text
            // is non-empty. With no button text the dialog offers no way to complete the task.
            float y = 20;
            if (!string.IsNullOrEmpty(message))
            {
                GUI.Label(new Rect(5, y, windowRect.width, 20), message);
                y += 25;
            }

            if (!string.IsNullOrEmpty(yesContent))
            {
                if (GUI.Button(new Rect(5, y, windowRect.width-10, 20), yesContent))
                {
                    // TrySetResult returns false once the task is already completed, so the window
                    // is hidden only on the first answer.
                    if (taskCompletionSource.TrySetResult(true))
                    {
                        show = false;
                    }
                }
                y += 25;
            }

            if (!string.IsNullOrEmpty(noContent))
            {
                if (GUI.Button(new Rect(5, y, windowRect.width-10, 20), noContent))
                {
                    if (taskCompletionSource.TrySetResult(false))
                    {
                        show = false;
                    }
                }
            }
        }

        public Task<bool> Show(string message, string yesContent = null,string noContent = null)
        {
            this.message = message;
            this.yesContent = yesContent;
            this.noContent = noContent;
            
            // Each call makes a new source. A Task returned by an earlier, unanswered Show is not
            // completed by later clicks.
            taskCompletionSource = new TaskCompletionSource<bool>();
            show = true;
            return taskCompletionSource.Task;
        }
    }
}
