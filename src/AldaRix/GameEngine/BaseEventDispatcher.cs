/*
 * Listener registration API. Every add and remove overload returns true without storing or
 * removing the handler, so registering has no effect on any later dispatch.
 */
using System;

namespace AldaRix.GameEngine
{
    public class BaseEventDispatcher
    {
        /// <summary>
        /// Handler type accepted by the second add and remove overloads. It takes a
        /// GoodsMovingEvent instead of the standard sender and EventArgs pair.
        /// </summary>
        public delegate void GoodsMovingEventHandler(GoodsMovingEvent goodsMovingEvent);
        public BaseEventDispatcher()
		{
		}

        public Boolean addEventListener(String id, EventHandler eventHandler)
        {
            return true;
        }

        public Boolean addEventListener(string id, GoodsMovingEventHandler eventHandler)
        {

            return true;
        }

        public Boolean removeEventListener(String id, EventHandler eventHandler)
        {
            return true;
        }

        public Boolean removeEventListener(String id, GoodsMovingEventHandler eventHandler)
        {
            return true;
        }		
	}
}
