/*
 * A Dictionary subclass whose constructors only pass an optional starting capacity through.
 */
using System.Collections.Generic;

namespace AldaRix.Common
{
    public class DictionaryView<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public DictionaryView()
        {
        }

        public DictionaryView(int capacity) : base(capacity)
        {
        }
    }
}
