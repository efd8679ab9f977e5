/*
 * Timer with start, stop and listener-registration methods that have no effect.
 */
using System;

using UnityEngine;
using AldaRix;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine
{
    class sTimer
    {
        public delegate void TimerEventHnadler(EventArgs e);
        /// <summary>
        /// Public handler field that the listener methods neither set nor clear.
        /// </summary>
        public TimerEventHnadler timeEventHandler;


        /// <summary>
        /// The time argument is not stored.
        /// </summary>
        public sTimer(int time = 0)
        {
        }

        /// <summary>
        /// Plain auto-property; start and stop leave it unchanged.
        /// </summary>
        public Boolean running { get; set; }

        /// <summary>
        /// 开启计时器
        /// </summary>
        public void start()
        {
           
        }

        /// <summary>
        /// 结束计时器
        /// </summary>
        public void stop()
        {
           
        }

        /// <summary>
        /// 添加事件监听
        /// </summary>
        public Boolean addEventListener(string id, TimerEventHnadler timeEventHandler)
        {

            // Returns true without storing the handler.
            return true;
        }

        /// <summary>
        /// 解除事件绑定
        /// </summary>
        public Boolean removeEventListener(String id, TimerEventHnadler timeEventHandler)
        {

            // Returns true without removing anything.
            return true;
        }
    }
}
