/*
 * A List subclass offering the List constructors for empty, capacity-sized or
 * copied-from-a-collection lists.
 */
using System.Collections.Generic;

namespace AldaRix.Common
{
    public class ListView<T> : List<T>
    {
        public ListView()
        {
        }

        public ListView(int capacity) : base(capacity)
        {
        }

        public ListView(IEnumerable<T> collection) : base(collection)
        {
        }
    }
}
