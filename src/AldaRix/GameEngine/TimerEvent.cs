/*
 * Timer event names TIMER and TIMER_COMPLETE; updateAfterEvent does nothing.
 */
using UnityEngine;

namespace AldaRix.GameEngine
{
    class TimerEvent
    {
        public static string TIMER = "TIMER";
        public static string TIMER_COMPLETE = "TIMER_COMPLETE";
        public TimerEvent()
        {
        }

        public void updateAfterEvent() { }
    }

}
