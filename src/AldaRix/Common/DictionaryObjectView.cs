/*
 * A plain Dictionary subclass that adds no members of its own.
 */
using System.Collections.Generic;

namespace AldaRix.Common
{
    public class DictionaryObjectView<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
