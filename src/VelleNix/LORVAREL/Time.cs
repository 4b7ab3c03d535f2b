/*
 * Formats a count of seconds as HH:MM:SS from one hour upward and as MM:SS below that. For
 * example, 3725 gives hours 1, minutes 125/60 floored to 2, seconds 5, so 01:02:05, and 75 gives
 * 01:15.
 */
using UnityEngine;

namespace VelleNix.LORVAREL
{
    public class Time
    {
        
        public static string FormatTime(int time)
        {
            if (time >= 3600)
            {
                int hours = Mathf.FloorToInt(time / 3600f);
                int minutes = Mathf.FloorToInt((time - hours * 3600) / 60f);
                int seconds = time - hours * 3600 - minutes * 60;

                return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
            }

            if (time >= 60)
            {
                int minutes = Mathf.FloorToInt(time / 60f);
                int seconds = time % 60;

                return string.Format("{0:D2}:{1:D2}", minutes, seconds);
            }

            // Below a minute the minutes field is fixed: 5 gives 00:05.
            return string.Format("00:{0:D2}", time);
        }
    }
}
