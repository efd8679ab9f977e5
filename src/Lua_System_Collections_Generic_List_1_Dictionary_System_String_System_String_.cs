/// <summary>
/// Lets a script environment reached through the handle l create and drive a
/// List&lt;Dictionary&lt;string, string&gt;&gt;. Apart from constructor and reg, the entry points
/// get the target list with checkSelf and read their arguments from numbered slots with checkType
/// or checkDelegate. They then call the List member of the same name, push true followed by any
/// result, and return how many values they pushed. Members with several overloads choose one by the
/// argument count from pua_gettop or by matchType probing slot 2; an unmatched call yields false
/// plus a message, and an exception goes to LuaObject.error. reg registers these, with Capacity and
/// Count as properties, under one type table.
/// </summary>
public class Lua_System_Collections_Generic_List_1_Dictionary_System_String_System_String_ : com.tencent.pandora.LuaObject {
    /// <summary>
    /// Instances hold no state, and the binding work is done by static methods that see only the
    /// handle passed to them, so this constructor has nothing to set up.
    /// </summary>
    public Lua_System_Collections_Generic_List_1_Dictionary_System_String_System_String_() {
    }
    /// <summary>
    /// Builds a new list for a script-side construction call and pushes it after the success flag.
    /// Three shapes are accepted: no argument, a sequence of dictionaries to copy, or an integer
    /// initial capacity. Anything else ends in LuaObject.error rather than in the false-and-message
    /// pair that the overloaded instance members use.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int constructor(nint l) {
        try {
            // The count decides the first branch: a value of 1 means nothing beyond the first slot
            // was supplied, so the empty list is built.
            int gen_param_count = com.tencent.pandora.LuaDLL.pua_gettop(l);
            if (gen_param_count == 1) {
                var gen_ret = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>();
                // The flag is pushed before the object so the caller reads status first and the
                // new list second, matching the two values reported by the return below.
                com.tencent.pandora.LuaObject.pushValue(l, true);
                com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                return 2;
            }
            // Slot 2 is probed for a sequence before it is probed for an integer. The first probe
            // that matches wins, so swapping these tests changes which constructor a value
            // satisfying both would reach.
            if (com.tencent.pandora.LuaObject.matchType(l, gen_param_count, 2, typeof(System.Collections.Generic.IEnumerable<System.Collections.Generic.Dictionary<string, string>>)))
            {
                System.Collections.Generic.IEnumerable<System.Collections.Generic.Dictionary<string, string>> _collection;
                com.tencent.pandora.LuaObject.checkType(l, 2, out _collection);
                // List copies the sequence's elements at this point, so later changes to the
                // source sequence do not show up in the new list, though both hold references to
                // the same dictionary objects.
                var gen_ret = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>(_collection);
                com.tencent.pandora.LuaObject.pushValue(l, true);
                com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                return 2;
            }
            // A negative capacity makes the List constructor throw ArgumentOutOfRangeException,
            // which the catch below turns into an error. Zero is accepted and gives an empty list
            // that grows on the first Add.
            if (com.tencent.pandora.LuaObject.matchType(l, gen_param_count, 2, typeof(int)))
            {
                int _capacity;
                com.tencent.pandora.LuaObject.checkType(l, 2, out _capacity);
                var gen_ret = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>(_capacity);
                com.tencent.pandora.LuaObject.pushValue(l, true);
                com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                return 2;
            }
            
            // Reached when the count is not 1 and neither probe of slot 2 matched.
            return com.tencent.pandora.LuaObject.error(l, "New object failed.");
        }
        catch(System.Exception gen_e) {
            // An exception from argument conversion or from List itself is reported through
            // LuaObject.error, and its return value becomes this function's result count.
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
    }
    
    
    /// <summary>
    /// Appends one dictionary to the end of the list. Count grows by one, and when the backing
    /// storage is full List doubles Capacity, for example from 4 to 8 when the fifth element is
    /// added.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int Add(nint l) {
        try {
            // The cast assumes checkSelf yields this list type. Any other object raises
            // InvalidCastException inside the try, so it is reported through error instead of
            // escaping the callback.
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    System.Collections.Generic.Dictionary<string, string> _item;com.tencent.pandora.LuaObject.checkType(l, 2, out _item);
                    
                    gen_to_be_invoked.Add( _item );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
            // Only the success flag is returned because List.Add is void, so a caller reading a
            // second value gets nothing from this call.
            return 1;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// Appends the elements of the slot 2 sequence in enumeration order; for example, [a, b] plus
    /// [c, d] gives [a, b, c, d]. A null sequence makes List throw ArgumentNullException, which
    /// goes to error.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int AddRange(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    System.Collections.Generic.IEnumerable<System.Collections.Generic.Dictionary<string, string>> _collection;com.tencent.pandora.LuaObject.checkType(l, 2, out _collection);
                    
                    gen_to_be_invoked.AddRange( _collection );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
            return 1;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// Returns a read-only wrapper over this list rather than a copy. Later Add or Remove calls
    /// through this binding show up in the wrapper, while the wrapper itself rejects changes with
    /// an exception.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int AsReadOnly(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
            			
			    var gen_ret = gen_to_be_invoked.AsReadOnly(  );
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                return 2;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// Searches a list that must already be sorted by the same comparer; on an unsorted list the
    /// index is unreliable rather than an error. The overload is chosen by argument count: 2 for
    /// the item alone, 3 for item and comparer, and 5 for index, count, item and comparer.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int BinarySearch(nint l) {
        try {
            int gen_param_count = com.tencent.pandora.LuaDLL.pua_gettop(l);
            // Unlike the constructor and Sort, this method picks its overload from the count
            // alone; slot types are not probed before checkType reads them.
            if (gen_param_count == 2) {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    System.Collections.Generic.Dictionary<string, string> _item;com.tencent.pandora.LuaObject.checkType(l, 2, out _item);
                    
                    // A hit gives the element's index, and a miss gives the bitwise complement of
                    // the insertion point. For three sorted elements and an item that belongs
                    // between the first and second, the result is ~1, which is -2. Without a
                    // comparer, the element type's default comparer is used, and an exception it
                    // throws is caught below.
                    int gen_ret = gen_to_be_invoked.BinarySearch( _item );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                    return 2;
            }
            if (gen_param_count == 3) 
            {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    System.Collections.Generic.Dictionary<string, string> _item;com.tencent.pandora.LuaObject.checkType(l, 2, out _item);
                    System.Collections.Generic.IComparer<System.Collections.Generic.Dictionary<string, string>> _comparer;com.tencent.pandora.LuaObject.checkType(l, 3, out _comparer);
                    
                    int gen_ret = gen_to_be_invoked.BinarySearch( _item, _comparer );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                    return 2;
            }
            // Four arguments after the list narrow the search to count elements starting at index.
            // No branch handles a count of 4, so an index-and-count call without a comparer falls
            // to the failure pair below.
            if (gen_param_count == 5) 
            {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    int _index;com.tencent.pandora.LuaObject.checkType(l, 2, out _index);
                    int _count;com.tencent.pandora.LuaObject.checkType(l, 3, out _count);
                    System.Collections.Generic.Dictionary<string, string> _item;com.tencent.pandora.LuaObject.checkType(l, 4, out _item);
                    System.Collections.Generic.IComparer<System.Collections.Generic.Dictionary<string, string>> _comparer;com.tencent.pandora.LuaObject.checkType(l, 5, out _comparer);
                    
                    int gen_ret = gen_to_be_invoked.BinarySearch( _index, _count, _item, _comparer );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                    return 2;
            }
            
            // An unmatched argument count is reported as two ordinary values, false and a message
            // string, rather than as a raised error, so callers must check the first value.
            com.tencent.pandora.LuaObject.pushValue(l, false);
            com.tencent.pandora.LuaDLL.pua_pushstring(l, "No matched override function to call");
            return 2;
        }
        catch(System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
    }
    
    
    /// <summary>
    /// Removes every element and sets Count to 0 but leaves Capacity as it was; call TrimExcess or
    /// set Capacity afterwards to shrink the storage.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int Clear(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    gen_to_be_invoked.Clear(  );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
            return 1;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// Membership uses Dictionary's default equality, which is reference identity. Only the same
    /// dictionary instance counts; another dictionary holding identical key-value pairs does not.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int Contains(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
            			System.Collections.Generic.Dictionary<string, string> _item;com.tencent.pandora.LuaObject.checkType(l, 2, out _item);
			    var gen_ret = gen_to_be_invoked.Contains(  _item );
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                return 2;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// LuaDelegation.checkDelegate turns slot 2 into a Predicate delegate. List runs it on the
    /// elements in order until one returns true; on an empty list the result is false and the
    /// predicate is not called.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int Exists(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
            			System.Predicate<System.Collections.Generic.Dictionary<string, string>> _match;com.tencent.pandora.LuaDelegation.checkDelegate(l, 2, out _match);
			    var gen_ret = gen_to_be_invoked.Exists(  _match );
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                return 2;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// Returns the first element the predicate accepts, or null when none does, so a null result
    /// cannot be told apart from a stored null element that matched.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int Find(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
            			System.Predicate<System.Collections.Generic.Dictionary<string, string>> _match;com.tencent.pandora.LuaDelegation.checkDelegate(l, 2, out _match);
			    var gen_ret = gen_to_be_invoked.Find(  _match );
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                return 2;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// Collects the accepted elements into a new list in their original order. The result is an
    /// empty list, not null, when nothing matches, and it shares the dictionary references with
    /// this list.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int FindAll(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
            			System.Predicate<System.Collections.Generic.Dictionary<string, string>> _match;com.tencent.pandora.LuaDelegation.checkDelegate(l, 2, out _match);
			    var gen_ret = gen_to_be_invoked.FindAll(  _match );
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                return 2;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// Returns the zero-based position of the first element the predicate accepts, or -1. With one
    /// argument the whole list is searched; with two, slot 2 is the start index; with three, slots
    /// 2 and 3 give the start index and how many elements to test.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int FindIndex(nint l) {
        try {
            int gen_param_count = com.tencent.pandora.LuaDLL.pua_gettop(l);
            if (gen_param_count == 2) {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    System.Predicate<System.Collections.Generic.Dictionary<string, string>> _match;com.tencent.pandora.LuaDelegation.checkDelegate(l, 2, out _match);
                    
                    int gen_ret = gen_to_be_invoked.FindIndex( _match );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                    return 2;
            }
            if (gen_param_count == 3) 
            {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    // startIndex may equal Count, which searches nothing and yields -1. A value
                    // above Count or below 0 throws ArgumentOutOfRangeException, which the catch
                    // reports.
                    int _startIndex;com.tencent.pandora.LuaObject.checkType(l, 2, out _startIndex);
                    System.Predicate<System.Collections.Generic.Dictionary<string, string>> _match;com.tencent.pandora.LuaDelegation.checkDelegate(l, 3, out _match);
                    
                    int gen_ret = gen_to_be_invoked.FindIndex( _startIndex, _match );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                    return 2;
            }
            if (gen_param_count == 4) 
            {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    int _startIndex;com.tencent.pandora.LuaObject.checkType(l, 2, out _startIndex);
                    int _count;com.tencent.pandora.LuaObject.checkType(l, 3, out _count);
                    System.Predicate<System.Collections.Generic.Dictionary<string, string>> _match;com.tencent.pandora.LuaDelegation.checkDelegate(l, 4, out _match);
                    
                    // The window runs from startIndex to startIndex + count - 1. With Count 10,
                    // FindIndex(4, 3, m) tests positions 4, 5 and 6, while (8, 3, m) throws
                    // because the window would reach position 10.
                    int gen_ret = gen_to_be_invoked.FindIndex( _startIndex, _count, _match );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                    return 2;
            }
            
            com.tencent.pandora.LuaObject.pushValue(l, false);
            com.tencent.pandora.LuaDLL.pua_pushstring(l, "No matched override function to call");
            return 2;
        }
        catch(System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
    }
    
    
    /// <summary>
    /// Scans from the end toward the start and returns the first accepted element it meets, which
    /// is the last match in list order, or null when none matches.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int FindLast(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
            			System.Predicate<System.Collections.Generic.Dictionary<string, string>> _match;com.tencent.pandora.LuaDelegation.checkDelegate(l, 2, out _match);
			    var gen_ret = gen_to_be_invoked.FindLast(  _match );
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                return 2;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// Mirrors FindIndex but scans backwards. One argument searches the whole list from the last
    /// position, two start at the given index and move toward 0, and three test count elements
    /// ending at that index.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int FindLastIndex(nint l) {
        try {
            int gen_param_count = com.tencent.pandora.LuaDLL.pua_gettop(l);
            if (gen_param_count == 2) {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    System.Predicate<System.Collections.Generic.Dictionary<string, string>> _match;com.tencent.pandora.LuaDelegation.checkDelegate(l, 2, out _match);
                    
                    int gen_ret = gen_to_be_invoked.FindLastIndex( _match );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                    return 2;
            }
            if (gen_param_count == 3) 
            {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    int _startIndex;com.tencent.pandora.LuaObject.checkType(l, 2, out _startIndex);
                    System.Predicate<System.Collections.Generic.Dictionary<string, string>> _match;com.tencent.pandora.LuaDelegation.checkDelegate(l, 3, out _match);
                    
                    // In this overload, startIndex 3 tests positions 3, 2, 1 and 0. On an empty
                    // list, List accepts only -1 as the start and throws for any other value.
                    int gen_ret = gen_to_be_invoked.FindLastIndex( _startIndex, _match );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                    return 2;
            }
            if (gen_param_count == 4) 
            {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    int _startIndex;com.tencent.pandora.LuaObject.checkType(l, 2, out _startIndex);
                    int _count;com.tencent.pandora.LuaObject.checkType(l, 3, out _count);
                    System.Predicate<System.Collections.Generic.Dictionary<string, string>> _match;com.tencent.pandora.LuaDelegation.checkDelegate(l, 4, out _match);
                    
                    // The window runs backward from startIndex: with Count 10, FindLastIndex(7, 3,
                    // m) tests 7, 6 and 5. A count larger than startIndex + 1, such as (2, 4, m),
                    // throws ArgumentOutOfRangeException.
                    int gen_ret = gen_to_be_invoked.FindLastIndex( _startIndex, _count, _match );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                    return 2;
            }
            
            com.tencent.pandora.LuaObject.pushValue(l, false);
            com.tencent.pandora.LuaDLL.pua_pushstring(l, "No matched override function to call");
            return 2;
        }
        catch(System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
    }
    
    
    /// <summary>
    /// Runs the delegate from slot 2 on the elements in order and pushes only the success flag. If
    /// the delegate throws, the walk stops at that element and the exception is reported through
    /// error, while the effects of earlier calls remain.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int ForEach(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    System.Action<System.Collections.Generic.Dictionary<string, string>> _action;com.tencent.pandora.LuaDelegation.checkDelegate(l, 2, out _action);
                    
                    gen_to_be_invoked.ForEach( _action );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
            return 1;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// Returns a new list of count elements starting at index. The dictionaries are shared, so
    /// editing one through the result also edits it here. index + count must not exceed Count: with
    /// Count 5, (3, 2) is valid and (3, 3) throws ArgumentException.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int GetRange(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
            			int index;com.tencent.pandora.LuaObject.checkType(l, 2, out index);
			    int count;com.tencent.pandora.LuaObject.checkType(l, 3, out count);
			    var gen_ret = gen_to_be_invoked.GetRange( index, count );
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                return 2;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// Finds the first position holding the same dictionary instance, or -1. Two arguments search
    /// the whole list, three start at slot 3's index, and four also limit the search to slot 4's
    /// count.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int IndexOf(nint l) {
        try {
            int gen_param_count = com.tencent.pandora.LuaDLL.pua_gettop(l);
            if (gen_param_count == 2) {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    System.Collections.Generic.Dictionary<string, string> _item;com.tencent.pandora.LuaObject.checkType(l, 2, out _item);
                    
                    int gen_ret = gen_to_be_invoked.IndexOf( _item );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                    return 2;
            }
            if (gen_param_count == 3) 
            {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    System.Collections.Generic.Dictionary<string, string> _item;com.tencent.pandora.LuaObject.checkType(l, 2, out _item);
                    int _index;com.tencent.pandora.LuaObject.checkType(l, 3, out _index);
                    
                    int gen_ret = gen_to_be_invoked.IndexOf( _item, _index );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                    return 2;
            }
            if (gen_param_count == 4) 
            {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    System.Collections.Generic.Dictionary<string, string> _item;com.tencent.pandora.LuaObject.checkType(l, 2, out _item);
                    int _index;com.tencent.pandora.LuaObject.checkType(l, 3, out _index);
                    int _count;com.tencent.pandora.LuaObject.checkType(l, 4, out _count);
                    
                    // With Count 8, IndexOf(d, 2, 4) checks positions 2 through 5. An index above
                    // Count or a window running past the end throws, and the catch reports it.
                    int gen_ret = gen_to_be_invoked.IndexOf( _item, _index, _count );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                    return 2;
            }
            
            com.tencent.pandora.LuaObject.pushValue(l, false);
            com.tencent.pandora.LuaDLL.pua_pushstring(l, "No matched override function to call");
            return 2;
        }
        catch(System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
    }
    
    
    /// <summary>
    /// Slot 2 is the zero-based index and slot 3 the dictionary, which is the reverse of the
    /// item-first order used by IndexOf and LastIndexOf.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int Insert(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    int index;com.tencent.pandora.LuaObject.checkType(l, 2, out index);
                    System.Collections.Generic.Dictionary<string, string> _item;com.tencent.pandora.LuaObject.checkType(l, 3, out _item);
                    
                    // index may range from 0 to Count inclusive: with Count 3, Insert(3, d)
                    // appends and Insert(4, d) throws ArgumentOutOfRangeException. Elements from
                    // index onward shift up by one.
                    gen_to_be_invoked.Insert( index, _item );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
            return 1;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// Inserts the sequence's elements at index in enumeration order and shifts the existing tail,
    /// so [a, b] with InsertRange(1, [x, y]) becomes [a, x, y, b]. The same 0-to-Count bound as
    /// Insert applies.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int InsertRange(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    int index;com.tencent.pandora.LuaObject.checkType(l, 2, out index);
                    System.Collections.Generic.IEnumerable<System.Collections.Generic.Dictionary<string, string>> _collection;com.tencent.pandora.LuaObject.checkType(l, 3, out _collection);
                    
                    gen_to_be_invoked.InsertRange( index, _collection );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
            return 1;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// Returns the last position holding the same dictionary instance, or -1. The optional index is
    /// where the backward scan starts, and the optional count is how many positions it checks.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int LastIndexOf(nint l) {
        try {
            int gen_param_count = com.tencent.pandora.LuaDLL.pua_gettop(l);
            if (gen_param_count == 2) {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    System.Collections.Generic.Dictionary<string, string> _item;com.tencent.pandora.LuaObject.checkType(l, 2, out _item);
                    
                    int gen_ret = gen_to_be_invoked.LastIndexOf( _item );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                    return 2;
            }
            if (gen_param_count == 3) 
            {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    System.Collections.Generic.Dictionary<string, string> _item;com.tencent.pandora.LuaObject.checkType(l, 2, out _item);
                    int _index;com.tencent.pandora.LuaObject.checkType(l, 3, out _index);
                    
                    int gen_ret = gen_to_be_invoked.LastIndexOf( _item, _index );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                    return 2;
            }
            if (gen_param_count == 4) 
            {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    System.Collections.Generic.Dictionary<string, string> _item;com.tencent.pandora.LuaObject.checkType(l, 2, out _item);
                    int _index;com.tencent.pandora.LuaObject.checkType(l, 3, out _index);
                    int _count;com.tencent.pandora.LuaObject.checkType(l, 4, out _count);
                    
                    // With Count 10, LastIndexOf(d, 6, 3) checks positions 6, 5 and 4. A count
                    // that would reach below position 0 throws.
                    int gen_ret = gen_to_be_invoked.LastIndexOf( _item, _index, _count );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                        
                    return 2;
            }
            
            com.tencent.pandora.LuaObject.pushValue(l, false);
            com.tencent.pandora.LuaDLL.pua_pushstring(l, "No matched override function to call");
            return 2;
        }
        catch(System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
    }
    
    
    /// <summary>
    /// Removes only the first occurrence of that instance and pushes whether anything was removed;
    /// later entries holding the same reference stay in the list.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int Remove(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
            			System.Collections.Generic.Dictionary<string, string> _item;com.tencent.pandora.LuaObject.checkType(l, 2, out _item);
			    var gen_ret = gen_to_be_invoked.Remove(  _item );
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                return 2;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// Removes every element the predicate accepts and pushes how many were removed, while the
    /// survivors keep their relative order. For example, [a, b, c, d] with b and d accepted leaves
    /// [a, c] and returns 2.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int RemoveAll(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
            			System.Predicate<System.Collections.Generic.Dictionary<string, string>> _match;com.tencent.pandora.LuaDelegation.checkDelegate(l, 2, out _match);
			    var gen_ret = gen_to_be_invoked.RemoveAll(  _match );
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                return 2;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// Removes the element at a zero-based index and shifts the rest down. The index must be below
    /// Count, so on an empty list every index throws.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int RemoveAt(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    int index;com.tencent.pandora.LuaObject.checkType(l, 2, out index);
                    
                    gen_to_be_invoked.RemoveAt( index );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
            return 1;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// Removes count elements from index onward: with Count 6, RemoveRange(2, 3) leaves the former
    /// positions 0, 1 and 5. A count of 0 removes nothing, and a window past the end throws
    /// ArgumentException.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int RemoveRange(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    int index;com.tencent.pandora.LuaObject.checkType(l, 2, out index);
                    int count;com.tencent.pandora.LuaObject.checkType(l, 3, out count);
                    
                    gen_to_be_invoked.RemoveRange( index, count );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
            return 1;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// With no argument beyond the list, the whole list is reversed; with an index and count, only
    /// that window is. A lone index gives a count of 2, which has no branch and falls to the
    /// failure pair.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int Reverse(nint l) {
        try {
            int gen_param_count = com.tencent.pandora.LuaDLL.pua_gettop(l);
            if (gen_param_count == 1) {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    gen_to_be_invoked.Reverse(  );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    return 1;
            }
            if (gen_param_count == 3) 
            {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    int _index;com.tencent.pandora.LuaObject.checkType(l, 2, out _index);
                    int _count;com.tencent.pandora.LuaObject.checkType(l, 3, out _count);
                    
                    // With [a, b, c, d, e], Reverse(1, 3) gives [a, d, c, b, e]; index + count
                    // must stay within Count.
                    gen_to_be_invoked.Reverse( _index, _count );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    return 1;
            }
            
            com.tencent.pandora.LuaObject.pushValue(l, false);
            com.tencent.pandora.LuaDLL.pua_pushstring(l, "No matched override function to call");
            return 2;
        }
        catch(System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
    }
    
    
    /// <summary>
    /// Sorts in place and chooses the overload by count and by matchType on slot 2. The algorithm
    /// is not stable, so elements that compare equal may change their relative order.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int Sort(nint l) {
        try {
            int gen_param_count = com.tencent.pandora.LuaDLL.pua_gettop(l);
            if (gen_param_count == 1) {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    // Uses the default comparer for the element type. With two or more elements it
                    // has to order dictionaries, and an exception it raises is reported by the
                    // catch.
                    gen_to_be_invoked.Sort(  );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    return 1;
            }
            // A Comparison delegate is probed before an IComparer, and the first probe that
            // matches is used, so reordering these tests can change which overload a value
            // satisfying both reaches.
            if (com.tencent.pandora.LuaObject.matchType(l, gen_param_count, 2, typeof(System.Comparison<System.Collections.Generic.Dictionary<string, string>>))) 
            {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    System.Comparison<System.Collections.Generic.Dictionary<string, string>> _comparison;com.tencent.pandora.LuaDelegation.checkDelegate(l, 2, out _comparison);
                    
                    gen_to_be_invoked.Sort( _comparison );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    return 1;
            }
            if (com.tencent.pandora.LuaObject.matchType(l, gen_param_count, 2, typeof(System.Collections.Generic.IComparer<System.Collections.Generic.Dictionary<string, string>>))) 
            {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    System.Collections.Generic.IComparer<System.Collections.Generic.Dictionary<string, string>> _comparer;com.tencent.pandora.LuaObject.checkType(l, 2, out _comparer);
                    
                    gen_to_be_invoked.Sort( _comparer );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    return 1;
            }
            // Sorts only the count elements starting at index with the comparer from slot 4;
            // elements outside that window stay where they are.
            if (gen_param_count == 4) 
            {
                System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    int _index;com.tencent.pandora.LuaObject.checkType(l, 2, out _index);
                    int _count;com.tencent.pandora.LuaObject.checkType(l, 3, out _count);
                    System.Collections.Generic.IComparer<System.Collections.Generic.Dictionary<string, string>> _comparer;com.tencent.pandora.LuaObject.checkType(l, 4, out _comparer);
                    
                    gen_to_be_invoked.Sort( _index, _count, _comparer );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
                    return 1;
            }
            
            com.tencent.pandora.LuaObject.pushValue(l, false);
            com.tencent.pandora.LuaDLL.pua_pushstring(l, "No matched override function to call");
            return 2;
        }
        catch(System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
    }
    
    
    /// <summary>
    /// Copies the element references into a new array of length Count. The array does not follow
    /// later changes to the list, but its dictionaries are the same objects.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int ToArray(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
			    var gen_ret = gen_to_be_invoked.ToArray(  );
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                return 2;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// Lowers Capacity to Count only when the list fills less than 90 percent of its capacity: with
    /// Capacity 100, Count 95 leaves it at 100, while Count 50 sets it to 50.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int TrimExcess(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
                    
                    gen_to_be_invoked.TrimExcess(  );
                    com.tencent.pandora.LuaObject.pushValue(l, true);
            return 1;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    /// <summary>
    /// Pushes true only if the predicate accepts every element. It stops at the first rejection,
    /// and on an empty list it gives true without calling the predicate.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int TrueForAll(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
            			System.Predicate<System.Collections.Generic.Dictionary<string, string>> _match;com.tencent.pandora.LuaDelegation.checkDelegate(l, 2, out _match);
			    var gen_ret = gen_to_be_invoked.TrueForAll(  _match );
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
                return 2;
        } catch (System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        
    }
    
    
    /// <summary>
    /// Reads the current storage size, which is never below Count. Both values are pushed inside
    /// the try, and the return after it reports them.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int get_Capacity(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, gen_to_be_invoked.Capacity);
        } catch(System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        return 2;
    }
    
    /// <summary>
    /// Assigns a new storage size from slot 2. Setting the current value changes nothing, and any
    /// other value reallocates storage to exactly that size.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int set_Capacity(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
            int gen_value;
            com.tencent.pandora.LuaObject.checkType(l, 2, out gen_value);
            // A value below Count throws ArgumentOutOfRangeException, for example 3 when Count is
            // 5, and the catch reports it.
            gen_to_be_invoked.Capacity = gen_value;
            com.tencent.pandora.LuaObject.pushValue(l, true);
        } catch(System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        return 1;
    }
    
    /// <summary>
    /// Count is registered without a setter, so scripts can read it but change it only through
    /// members such as Add, Remove or Clear.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int get_Count(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, gen_to_be_invoked.Count);
        } catch(System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        return 2;
    }
    
    /// <summary>
    /// Gives scripts index access. Slot 2 is passed straight to the List indexer as a zero-based
    /// index, with no shift from one-based numbering.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int getItem(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
            int index;
            com.tencent.pandora.LuaObject.checkType(l, 2, out index);
            // With three elements, index 0 gives the first element and 2 the last, while 3 or -1
            // throws ArgumentOutOfRangeException, which the catch reports.
            System.Collections.Generic.Dictionary<string, string> gen_ret = gen_to_be_invoked[index];
            com.tencent.pandora.LuaObject.pushValue(l, true);
            com.tencent.pandora.LuaObject.pushValue(l, gen_ret);
            return 2;
        } catch(System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
    }
    /// <summary>
    /// Replaces the element at an existing index with slot 3's dictionary. It cannot extend the
    /// list because the index must be below Count, so an index equal to Count throws rather than
    /// appending.
    /// </summary>
    [com.tencent.pandora.MonoPInvokeCallback(typeof(com.tencent.pandora.LuaCSFunction))]
    static public int setItem(nint l) {
        try {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> gen_to_be_invoked = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>)com.tencent.pandora.LuaObject.checkSelf(l);
            int index;
            com.tencent.pandora.LuaObject.checkType(l, 2, out index);
            System.Collections.Generic.Dictionary<string, string> gen_value;com.tencent.pandora.LuaObject.checkType(l, 3, out gen_value);
            gen_to_be_invoked[index] = gen_value;
            com.tencent.pandora.LuaObject.pushValue(l, true);
        } catch(System.Exception gen_e) {
            return com.tencent.pandora.LuaObject.error(l, gen_e);
        }
        return 1;
    }
        
	
	
	
	
		
    /// <summary>
    /// Registers the binding with the state in a fixed order: the type table first, then the
    /// methods and properties, then the metatable that links constructor to the List type.
    /// </summary>
    public static void reg(nint l) {
		com.tencent.pandora.LuaObject.getTypeTable(l, "ListDictStrStr");
		// These addMember calls name no table, so they act on what getTypeTable set up. Keeping
		// them between getTypeTable and createTypeMetatable is what attaches them to this type.
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(Add));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(AddRange));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(AsReadOnly));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(BinarySearch));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(Clear));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(Contains));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(Exists));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(Find));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(FindAll));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(FindIndex));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(FindLast));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(FindLastIndex));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(ForEach));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(GetRange));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(IndexOf));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(Insert));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(InsertRange));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(LastIndexOf));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(Remove));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(RemoveAll));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(RemoveAt));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(RemoveRange));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(Reverse));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(Sort));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(ToArray));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(TrimExcess));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(TrueForAll));
		// getItem and setItem are registered as ordinary named members alongside the List methods,
		// not as properties.
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(getItem));
		com.tencent.pandora.LuaObject.addMember(l, new com.tencent.pandora.LuaCSFunction(setItem));
		// Capacity gets both accessors, so scripts can read it and assign it through set_Capacity.
		com.tencent.pandora.LuaObject.addMember(l, "Capacity", new com.tencent.pandora.LuaCSFunction(get_Capacity), new com.tencent.pandora.LuaCSFunction(set_Capacity), true);
		// Passing null for the setter leaves Count readable but not assignable from scripts.
		com.tencent.pandora.LuaObject.addMember(l, "Count", new com.tencent.pandora.LuaCSFunction(get_Count), null, true);
		// Called after all members are added, and passes constructor together with the concrete
		// List type that the registered members operate on.
		com.tencent.pandora.LuaObject.createTypeMetatable(l, new com.tencent.pandora.LuaCSFunction(constructor), typeof(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>));
    }
}
