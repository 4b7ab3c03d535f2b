/*
 * Runs named callbacks after a delay or at a repeating interval, measured in
 * Time.realtimeSinceStartup so the time scale does not affect them. The Add methods create a Timer
 * and store it under its key. Update first removes the keys queued by DestroyTimer and then gives
 * every timer a chance to fire. Removal is always put off to the start of the next Update, which
 * lets a callback destroy its own timer or another one while the run loop is going. Instance finds
 * or creates a GameObject named TimerManager, and the manager destroys itself when a level loads,
 * which drops all pending timers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TimerManager : MonoBehaviour
{

    public delegate void TimerManagerHandler();
    public delegate void TimerManagerHandlerWithArgs(params object[] args);

    private enum TimerMode
    {
        Delay,  //delay before execute
        Repeat  //execute per interval
    }

    /// <summary>
    /// One scheduled callback; each constructor sets only one of the two handler fields.
    /// </summary>
    class Timer
    {
        private string mName;
        private TimerMode mMode;
        /// <summary>
        /// Real time at which the current wait started; Repeat timers reset it after each firing.
        /// </summary>
        private float mStartTime;
        private float mDuration;
        private TimerManagerHandler mTimerEvent;
        private TimerManagerHandlerWithArgs mTimerEventWithArgs;
        private object[] mArgs;

        public Timer(string name, TimerMode mode, float startTime, float duration, TimerManagerHandler handler)
        {
            this.mName = name;
            this.mMode = mode;
            this.mStartTime = startTime;
            this.mDuration = duration;
            this.mTimerEvent = handler;
        }

        public Timer(string name, TimerMode mode, float startTime, float duration, TimerManagerHandlerWithArgs handler, params object[] args)
        {
            this.mName = name;
            this.mMode = mode;
            this.mStartTime = startTime;
            this.mDuration = duration;
            this.mTimerEventWithArgs = handler;
            this.mArgs = args;
        }


        /// <summary>
        /// Called once per frame by Update; it does nothing until mDuration seconds of real time
        /// have passed since mStartTime.
        /// </summary>
        public void RunTimerEvent()
        {
            if (mMode == TimerMode.Delay)
            {
                // A Delay timer added at 10.0 with duration 2 fires on the first frame at or after
                // 12.0, and a duration of 0 fires on the next Update.
                if (Time.realtimeSinceStartup - mStartTime < mDuration)
                {
                    return;
                }
                // Exceptions from the callback are caught and logged and the timer is queued for
                // removal, so one failing callback does not stop the other timers in this frame.
                try
                {
                    if (mTimerEvent != null)
                    {
                        mTimerEvent();
                    }
                    if (mTimerEventWithArgs != null)
                    {
                        mTimerEventWithArgs(mArgs);
                    }
                }
                catch (System.Exception e)
                {
                    TimerManager.Instance.DestroyTimer(mName);
                    Debug.LogError(e.ToString());
                }
                // Queuing the key after firing means the timer is removed at the start of the next
                // Update, before it can run again, so it fires once; a second queue call for the
                // same key is ignored.
                TimerManager.Instance.DestroyTimer(mName);


            }
            else
            {
                if (Time.realtimeSinceStartup - mStartTime < mDuration)
                {
                    return;
                }
                try
                {
                    if (mTimerEvent != null)

                    {
                        mTimerEvent();
                    }
                    if (mTimerEventWithArgs != null)
                    {
                        mTimerEventWithArgs(mArgs);
                    }
                }
                catch (System.Exception e)
                {
                    TimerManager.Instance.DestroyTimer(mName);
                    Debug.LogError(e.ToString());
                }
                // The next interval counts from the firing time, so late frames push later firings
                // back: an interval of 1 fired at 11.03 next fires at or after 12.03. A Repeat
                // timer whose callback threw is still removed on the next Update.
                mStartTime = Time.realtimeSinceStartup;

            }
        }
    }

    private Dictionary<string, Timer> mTimersDictionary = new Dictionary<string, Timer>();//keep all timers
    private List<string> mKeysOfTimerToBeDestroyed = new List<string>();//cache key of timer which has expired

    #region to use timer
    /// <summary>
    /// Returns false without logging for a null or empty key or a negative duration, and logs an
    /// error and returns false when the key is already stored.
    /// </summary>
    public bool AddDelayTimer(string key, float duration, TimerManagerHandler handler)
    {
        if (string.IsNullOrEmpty(key))
        {
            return false;
        }
        if (duration < 0)
        {
            return false;
        }

        Timer timer = new Timer(key, TimerMode.Delay, Time.realtimeSinceStartup, duration, handler);
        // A key queued by DestroyTimer stays in the dictionary until the next Update, so adding it
        // again in the same frame is refused.
        if (!mTimersDictionary.ContainsKey(key))
        {
            mTimersDictionary.Add(key, timer);
            return true;
        }
        else
        {
            Debug.LogError("The key has existed!");
            return false;
        }
    }

    public bool AddDelayTimer(string key, float duration, TimerManagerHandlerWithArgs handler, params object[] args)
    {
        if (string.IsNullOrEmpty(key))
        {
            return false;
        }
        if (duration < 0)
        {
            return false;
        }

        Timer timer = new Timer(key, TimerMode.Delay, Time.realtimeSinceStartup, duration, handler, args);
        if (!mTimersDictionary.ContainsKey(key))
        {
            mTimersDictionary.Add(key, timer);
            return true;
        }
        else
        {
            Debug.LogError("The key has existed!");
            return false;
        }
    }

    public bool AddRepeatTimer(string key, float duration, TimerManagerHandler handler)
    {
        if (string.IsNullOrEmpty(key))
        {
            return false;
        }
        if (duration < 0)
        {
            return false;
        }
        Timer timer = new Timer(key, TimerMode.Repeat, Time.realtimeSinceStartup, duration, handler);
        if (!mTimersDictionary.ContainsKey(key))
        {
            mTimersDictionary.Add(key, timer);
            return true;
        }
        else
        {
            Debug.LogError("The key has existed!");
            return false;
        }
    }

    public bool AddRepeatTimer(string key, float duration, TimerManagerHandlerWithArgs handler, params object[] args)
    {
        if (string.IsNullOrEmpty(key))
        {
            return false;
        }
        if (duration < 0)
        {
            return false;
        }
        Timer timer = new Timer(key, TimerMode.Repeat, Time.realtimeSinceStartup, duration, handler, args);
        if (!mTimersDictionary.ContainsKey(key))
        {
            mTimersDictionary.Add(key, timer);
            return true;
        }
        else
        {
            Debug.LogError("The key has existed!");
            return false;
        }
    }

    /// <summary>
    /// Both checks also return true for a timer that is queued for removal but not yet removed.
    /// </summary>
    public bool HasTimer(string key)
    {
        return mTimersDictionary.ContainsKey(key);
    }

    public bool IsTimerRunning(string key)
    {
        return mTimersDictionary.ContainsKey(key);
    }

    /// <summary>
    /// Only marks the key; the timer leaves the dictionary at the start of the next Update, and
    /// false is returned only for an unknown key.
    /// </summary>
    public bool DestroyTimer(string key)
    {
        if (!mTimersDictionary.ContainsKey(key))
        {
            return false;
        }

        if (!mKeysOfTimerToBeDestroyed.Contains(key))
        {
            mKeysOfTimerToBeDestroyed.Add(key);
        }
        return true;
    }

    #endregion
    #region private method
    private void Update()
    {
        //destroy because of time out
        if (mKeysOfTimerToBeDestroyed.Count > 0)
        {
            for (int i = 0; i < mKeysOfTimerToBeDestroyed.Count; i++)
            {
                if (mTimersDictionary.ContainsKey(mKeysOfTimerToBeDestroyed[i]))
                {
                    mTimersDictionary.Remove(mKeysOfTimerToBeDestroyed[i]);
                }
            }
            mKeysOfTimerToBeDestroyed.Clear();
        }

        if (mTimersDictionary.Count > 0)//run timer event
        {
            // Looping over a copy of the keys keeps the loop valid if a callback adds timers to
            // the dictionary.
            string[] keys = mTimersDictionary.Keys.ToArray();
            for (int j = 0; j < keys.Length; j++)
            {
                Timer timer = mTimersDictionary[keys[j]];
                if (timer == null)
                {
                    return;
                }
                timer.RunTimerEvent();
            }
        }

    }

    void OnLevelWasLoaded()
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        if (null != mInstance)
        {
            mTimersDictionary.Clear();
            mKeysOfTimerToBeDestroyed.Clear();
        }
        mInstance = null;
    }
    #endregion
    #region singleton
    private static TimerManager mInstance;

    /// <summary>
    /// Every access first searches for a GameObject named TimerManager so that an existing one is
    /// reused; a new object is created only when none is found or the one found has no
    /// TimerManager.
    /// </summary>
    public static TimerManager Instance
    {
        get
        {
            //防止myself重建
            GameObject existingObject = GameObject.Find("TimerManager");
            if (existingObject != null)
            {
                mInstance = existingObject.GetComponent<TimerManager>();
            }

            if (mInstance == null)
            {
                GameObject myself = new GameObject();
                myself.name = "TimerManager";
                Transform transform = myself.transform;
                transform.localPosition = Vector3.zero;
                transform.localScale = Vector3.one;
                myself.AddComponent<TimerManager>();

                mInstance = myself.GetComponent<TimerManager>();
            }

            return mInstance;
        }
    }
    #endregion
}
