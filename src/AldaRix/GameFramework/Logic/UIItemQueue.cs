using System.Collections.Generic;

namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// Requests waiting for the player's answer, oldest first.
    /// </summary>
    public class UIItemQueue<T> : List<T>
    {
        /// <summary>
        /// Takes the oldest item out, or default when empty.
        /// </summary>
        public T shift()
        {
            if (Count == 0)
            {
                return default(T);
            }
            T item = this[0];
            RemoveAt(0);
            return item;
        }
    }
}
