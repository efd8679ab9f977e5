/*
 * Keeps one flat log record whose fields a subclass declares as "type|name" strings, and turns it
 * into a pipe-separated line or a readable debug dump. The constructor creates every collection
 * and then calls the subclass's RegisterAllField. It sorts each entry into an int, long or string
 * dictionary, keyed by the full "type|name" entry and starting at 0 or empty. It then calls
 * RegisterMaxAndMinField and seeds those fields with extreme values. Callers write through the
 * typed Set/Add/SetMax/SetMin overloads, which convert to the registered type when the argument
 * type differs, and read back with the typed Get methods. ToString emits every field in
 * registration order, and ClearEvent resets values so the same object can be reused.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public abstract class SafeLogBase
{
    /// <summary>
    /// Type tags allowed before the '|' in a field entry. Both long tags map to dictDataLong, and
    /// "string" and "datetime" both map to dictDataString.
    /// </summary>
    protected const string DATA_TYPE_INT = "int";
    protected const string DATA_TYPE_lONG = "biguint";
    protected const string DATA_TYPE_lONG2 = "uint64";
    protected const string DATA_TYPE_STR = "string";
    protected const string DATA_TYPE_DATE_TIME = "datetime";

    /// <summary>
    /// Every registered entry in its exact "type|name" form, in the order ToString emits them. The
    /// subclass fills it inside RegisterAllField, which runs from the base constructor before any
    /// subclass constructor body.
    /// </summary>
    protected List<string> listAllFields;

    /// <summary>
    /// Current values keyed by the whole "type|name" entry, e.g. "int|Score", not the bare name.
    /// Every public Set/Add/Get call must pass that full key.
    /// </summary>
    protected Dictionary<string, int> dictDataInt;
    protected Dictionary<string, string> dictDataString;
    protected Dictionary<string, long> dictDataLong;

    /// <summary>
    /// Entries whose fields are seeded with their type's minimum (max list) or maximum (min list),
    /// so the first int SetMaxEvent or SetMinEvent call replaces the seed.
    /// </summary>
    protected List<string> listMaxFieldName;
    protected List<string> listMinFieldName;

    /// <summary>
    /// Entries that ToString prints as numbered "{n}" placeholders instead of their stored value.
    /// SetFieldNameNull adds to it, and ClearEvent does not empty it.
    /// </summary>
    protected List<string> listNULLFieldName;

    /// <summary>
    /// log类型
    /// </summary>
    /// <returns></returns>
    public abstract byte LogType();

    /// <summary>
    /// log名称
    /// </summary>
    /// <returns></returns>
    public abstract string LogName();


    /// <summary>
    /// 注册当前Log的所有字段 注意数据类型 1.int、2.string
    /// </summary>
    public abstract void RegisterAllField();
    /// <summary>
    /// 注册当前Log的需要获取最大值、最小值的字段 注意数据类型 1.int
    /// </summary>
    public abstract void RegisterMaxAndMinField();


    /// <summary>
    /// All collections must exist before initAllData runs, because the abstract registration
    /// methods it calls write into listAllFields and the max/min lists.
    /// </summary>
    public SafeLogBase()
    {
        listAllFields = new List<string>();

        dictDataString = new Dictionary<string, string>();
        dictDataInt = new Dictionary<string, int>();
        dictDataLong = new Dictionary<string, long>();

        listMaxFieldName = new List<string>();
        listMinFieldName = new List<string>();

        listNULLFieldName = new List<string>();

        initAllData();
    }

    /// <summary>
    /// An entry that does not split into exactly two parts is logged and skipped, so it stays in
    /// listAllFields but reaches no dictionary. An unknown type tag matches no case and is likewise
    /// stored nowhere. A repeated entry makes Dictionary.Add throw, which aborts construction.
    /// Max/min seeding comes last because it only overwrites keys that are already in the
    /// dictionaries.
    /// </summary>
    private void initAllData()
    {
        RegisterAllField();

        for (int index = 0; index < listAllFields.Count; index++)
        {
            string[] splitfield = listAllFields[index].Split(new char[] { '|' });
            if (splitfield == null || splitfield.Length != 2)
            {
                Debug.LogError(string.Format("注册的字段数据格式不对  请检查{0} 第{1}个", listAllFields[index], index));
                continue;
            }

            string datatype = splitfield[0];
            string fieldname = splitfield[1];
            switch (datatype)
            {
                case DATA_TYPE_INT:
                    {
                        // The value is stored under the whole entry string; fieldname from the
                        // split is not used as the key.
                        dictDataInt.Add(listAllFields[index], 0);
                    }
                    break;
                case DATA_TYPE_lONG:
                case DATA_TYPE_lONG2:
                    {
                        dictDataLong.Add(listAllFields[index], 0);
                    }
                    break;
                case DATA_TYPE_STR:
                case DATA_TYPE_DATE_TIME:
                    {
                        dictDataString.Add(listAllFields[index], string.Empty);
                    }
                    break;
            }
        }

        RegisterMaxAndMinField();

        SetDefaultMaxFieldValue();

        SetDefaultMinFieldValue();
    }


    /// <summary>
    /// Writes directly when the key is an int field. Otherwise, for a registered key, it forwards
    /// to the overload for the field's type: a long field gets the widened value, and a string or
    /// datetime field gets its decimal text, e.g. 42 becomes "42". An unregistered key only logs an
    /// error and changes nothing.
    /// </summary>
    public void SetEvent(string fieldName, int value)
    {
        int existValue;
        if (!dictDataInt.TryGetValue(fieldName, out existValue))
        {
            if (!listAllFields.Contains(fieldName))
            {
                Debug.LogError(string.Format("当前类{0} 不存在字段:{1},上层同学请检查", GetType().Name, fieldName));
                return;
            }
            string[] splitfield = fieldName.Split(new char[] { '|' });
            string datatype = splitfield[0];
            switch (datatype)
            {
                // An int-tagged key that is registered but missing from dictDataInt was skipped as
                // malformed during registration, so nothing is written.
                case DATA_TYPE_INT:
                    {

                    }
                    break;
                case DATA_TYPE_lONG:
                case DATA_TYPE_lONG2:
                    {
                        SetEvent(fieldName, (long)value);
                    }
                    break;
                case DATA_TYPE_STR:
                case DATA_TYPE_DATE_TIME:
                    {
                        SetEvent(fieldName, Convert.ToString(value));
                    }
                    break;
                default:
                    Debug.LogError(string.Format("目前不支持的数据类型{0}", datatype));
                    break;
            }

            return;
        }
        dictDataInt[fieldName] = value;
    }

    /// <summary>
    /// Same type routing as SetEvent(int): long fields receive a widened addition, and string
    /// fields get the decimal text appended rather than added.
    /// </summary>
    public void AddEvent(string fieldName, int value)
    {
        int existValue;
        if (!dictDataInt.TryGetValue(fieldName, out existValue))
        {
            if (!listAllFields.Contains(fieldName))
            {
                Debug.LogError(string.Format("当前类{0} 不存在字段:{1},上层同学请检查", GetType().Name, fieldName));
                return;
            }

            string[] splitfield = fieldName.Split(new char[] { '|' });
            string datatype = splitfield[0];
            switch (datatype)
            {
                case DATA_TYPE_INT:
                    {

                    }
                    break;
                case DATA_TYPE_lONG:
                case DATA_TYPE_lONG2:
                    {
                        AddEvent(fieldName, (long)value);
                    }
                    break;
                case DATA_TYPE_STR:
                case DATA_TYPE_DATE_TIME:
                    {
                        AddEvent(fieldName, Convert.ToString(value));
                    }
                    break;
                default:
                    Debug.LogError(string.Format("目前不支持的数据类型{0}", datatype));
                    break;
            }

            return;
        }
        // Plain int addition wraps in the default unchecked context, e.g. 2147483647 + 1 becomes
        // -2147483648.
        int newValue = existValue + value;
        dictDataInt[fieldName] = newValue;
    }

    /// <summary>
    /// For numeric fields the text goes through int.Parse or long.Parse, e.g. "12" on an int field
    /// stores 12. Text that is not a number makes those calls throw instead of logging.
    /// </summary>
    public void SetEvent(string fieldName, string value)
    {
        string existValue;
        if (!dictDataString.TryGetValue(fieldName, out existValue))
        {
            if (!listAllFields.Contains(fieldName))
            {
                Debug.LogError(string.Format("当前类{0} 不存在字段:{1},上层同学请检查", GetType().Name, fieldName));
                return;
            }

            string[] splitfield = fieldName.Split(new char[] { '|' });
            string datatype = splitfield[0];
            switch (datatype)
            {
                case DATA_TYPE_INT:
                    {
                        SetEvent(fieldName, int.Parse(value));
                    }
                    break;
                case DATA_TYPE_lONG:
                case DATA_TYPE_lONG2:
                    {
                        SetEvent(fieldName, long.Parse(value));
                    }
                    break;
                case DATA_TYPE_STR:
                case DATA_TYPE_DATE_TIME:
                    {

                    }
                    break;
                default:
                    Debug.LogError(string.Format("目前不支持的数据类型{0}", datatype));
                    break;
            }

            return;
        }
        dictDataString[fieldName] = value;
    }

    /// <summary>
    /// On a string or datetime field the text is appended to the stored value, so "ab" followed by
    /// "cd" gives "abcd". On numeric fields the text is parsed and added arithmetically.
    /// </summary>
    public void AddEvent(string fieldName, string value)
    {
        string existValue;
        if (!dictDataString.TryGetValue(fieldName, out existValue))
        {
            if (!listAllFields.Contains(fieldName))
            {
                Debug.LogError(string.Format("当前类{0} 不存在字段:{1},上层同学请检查", GetType().Name, fieldName));
                return;
            }

            string[] splitfield = fieldName.Split(new char[] { '|' });
            string datatype = splitfield[0];
            switch (datatype)
            {
                case DATA_TYPE_INT:
                    {
                        AddEvent(fieldName, int.Parse(value));
                    }
                    break;
                case DATA_TYPE_lONG:
                case DATA_TYPE_lONG2:
                    {
                        AddEvent(fieldName, long.Parse(value));
                    }
                    break;
                case DATA_TYPE_STR:
                case DATA_TYPE_DATE_TIME:
                    {

                    }
                    break;
                default:
                    Debug.LogError(string.Format("目前不支持的数据类型{0}", datatype));
                    break;
            }

            return;
        }
        // The existing value comes first and the new text follows it.
        string newValue = existValue;
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append(existValue);
        builder.Append(value);
        newValue = builder.ToString();
        builder = null;
        dictDataString[fieldName] = newValue;
    }

    /// <summary>
    /// Stores directly on long fields; int fields receive a narrowed value and string fields the
    /// decimal text.
    /// </summary>
    public void SetEvent(string fieldName, long value)
    {
        long existValue;
        if (!dictDataLong.TryGetValue(fieldName, out existValue))
        {
            if (!listAllFields.Contains(fieldName))
            {
                Debug.LogError(string.Format("当前类{0} 不存在字段:{1},上层同学请检查", GetType().Name, fieldName));
                return;
            }

            string[] splitfield = fieldName.Split(new char[] { '|' });
            string datatype = splitfield[0];
            switch (datatype)
            {
                case DATA_TYPE_INT:
                    {
                        // The cast to int is unchecked in the default context, so out-of-range
                        // values keep only their low 32 bits, e.g. 4294967297 becomes 1.
                        SetEvent(fieldName, (int)value);
                    }
                    break;
                case DATA_TYPE_lONG:
                case DATA_TYPE_lONG2:
                    {

                    }
                    break;
                case DATA_TYPE_STR:
                case DATA_TYPE_DATE_TIME:
                    {
                        SetEvent(fieldName, Convert.ToString(value));
                    }
                    break;
                default:
                    Debug.LogError(string.Format("目前不支持的数据类型{0}", datatype));
                    break;
            }

            return;
        }
        dictDataLong[fieldName] = value;
    }

    /// <summary>
    /// Adds to a long field. Otherwise it routes by type like the other Add overloads, narrowing to
    /// int for int fields and appending text for string fields.
    /// </summary>
    public void AddEvent(string fieldName, long value)
    {
        long existValue;
        if (!dictDataLong.TryGetValue(fieldName, out existValue))
        {
            if (!listAllFields.Contains(fieldName))
            {
                Debug.LogError(string.Format("当前类{0} 不存在字段:{1},上层同学请检查", GetType().Name, fieldName));
                return;
            }

            string[] splitfield = fieldName.Split(new char[] { '|' });
            string datatype = splitfield[0];
            switch (datatype)
            {
                case DATA_TYPE_INT:
                    {
                        // Narrowing here drops the high bits the same way as in SetEvent(long),
                        // before the int addition.
                        AddEvent(fieldName, (int)value);
                    }
                    break;
                case DATA_TYPE_lONG:
                case DATA_TYPE_lONG2:
                    {

                    }
                    break;
                case DATA_TYPE_STR:
                case DATA_TYPE_DATE_TIME:
                    {
                        AddEvent(fieldName, Convert.ToString(value));
                    }
                    break;
                default:
                    Debug.LogError(string.Format("目前不支持的数据类型{0}", datatype));
                    break;
            }

            return;
        }
        // Long addition also wraps on overflow in the default unchecked context.
        long newValue = existValue + value;
        dictDataLong[fieldName] = newValue;
    }

    /// <summary>
    /// Accepts only int fields. A registered field of another type is reported as a type error
    /// rather than converted. It works on any int field, not only those in listMaxFieldName, but an
    /// unseeded field starts at 0, so a negative input such as -3 never replaces it.
    /// </summary>
    public void SetMaxEvent(string fieldName, int value)
    {
        int existValue;
        if (!dictDataInt.TryGetValue(fieldName, out existValue))
        {

            if (!listAllFields.Contains(fieldName))
            {
                Debug.LogError(string.Format("当前类{0} 不存在字段:{1},上层同学请检查", GetType().Name, fieldName));
                return;
            }
            Debug.LogError(string.Format("当前类{0} 当前字段:{1}的数据类型不是int,上层同学请调用其他类型的同名函数", GetType().Name, fieldName));
            return;
        }
        // Keeps the larger of the stored and new values, e.g. stored 5 and new 3 leaves 5.
        int newValue = Mathf.Max(existValue, value);
        dictDataInt[fieldName] = newValue;
    }


    /// <summary>
    /// Mirror of SetMaxEvent. On a field not seeded through listMinFieldName the stored 0 beats any
    /// positive input, e.g. Min(0, 7) stays 0.
    /// </summary>
    public void SetMinEvent(string fieldName, int value)
    {
        int existValue;
        if (!dictDataInt.TryGetValue(fieldName, out existValue))
        {

            if (!listAllFields.Contains(fieldName))
            {
                Debug.LogError(string.Format("当前类{0} 不存在字段:{1},上层同学请检查", GetType().Name, fieldName));
                return;
            }
            Debug.LogError(string.Format("当前类{0} 当前字段:{1}的数据类型不是int,上层同学请调用其他类型的同名函数", GetType().Name, fieldName));
            return;
        }
        int newValue = Mathf.Min(existValue, value);
        dictDataInt[fieldName] = newValue;
    }

    /// <summary>
    /// Returns 0 for unknown keys and for fields of another type, logging a hint about which Get
    /// method fits. A max or min field that was never set still holds its seed here, e.g.
    /// int.MinValue, because only ToString maps seeds to 0.
    /// </summary>
    public int GetIntEvent(string fieldName)
    {
        int value;
        if (!dictDataInt.TryGetValue(fieldName, out value))
        {
            if (!listAllFields.Contains(fieldName))
            {
                Debug.LogError(string.Format("当前类{0} 不存在字段:{1},上层同学请检查", GetType().Name, fieldName));
                return 0;
            }

            string[] splitfield = fieldName.Split(new char[] { '|' });
            string datatype = splitfield[0];
            switch (datatype)
            {
                case DATA_TYPE_INT:
                    {

                    }
                    break;
                case DATA_TYPE_lONG:
                case DATA_TYPE_lONG2:
                    {
                        Debug.LogError(string.Format("上层人员调用方法错误，请调用参数为Get***Event({0}) 方法", datatype));
                    }
                    break;
                case DATA_TYPE_STR:
                case DATA_TYPE_DATE_TIME:
                    {
                        Debug.LogError(string.Format("上层人员调用方法错误，请调用参数为Get***Event({0}) 方法", datatype));
                    }
                    break;
                default:
                    Debug.LogError(string.Format("目前不支持的数据类型{0}", datatype));
                    break;
            }

            return 0;
        }
        return value;
    }

    /// <summary>
    /// Returns string.Empty when the key is unknown or the field is numeric; numeric values are not
    /// converted to text.
    /// </summary>
    public string GetStringEvent(string fieldName)
    {
        string value;
        if (!dictDataString.TryGetValue(fieldName, out value))
        {
            if (!listAllFields.Contains(fieldName))
            {
                Debug.LogError(string.Format("当前类{0} 不存在字段:{1},上层同学请检查", GetType().Name, fieldName));
                return string.Empty;
            }

            string[] splitfield = fieldName.Split(new char[] { '|' });
            string datatype = splitfield[0];
            switch (datatype)
            {
                case DATA_TYPE_INT:
                    {
                        Debug.LogError(string.Format("上层人员调用方法错误，请调用参数为Get***Event({0}) 方法", datatype));
                    }
                    break;
                case DATA_TYPE_lONG:
                case DATA_TYPE_lONG2:
                    {
                        Debug.LogError(string.Format("上层人员调用方法错误，请调用参数为Get***Event({0}) 方法", datatype));
                    }
                    break;
                case DATA_TYPE_STR:
                case DATA_TYPE_DATE_TIME:
                    {

                    }
                    break;
                default:
                    Debug.LogError(string.Format("目前不支持的数据类型{0}", datatype));
                    break;
            }

            return string.Empty;
        }
        return value;
    }

    /// <summary>
    /// Returns 0 on any mismatch or unknown key. An untouched long max/min field returns
    /// long.MinValue or long.MaxValue, as GetIntEvent does for int.
    /// </summary>
    public long GetLongEvent(string fieldName)
    {
        long value;
        if (!dictDataLong.TryGetValue(fieldName, out value))
        {
            if (!listAllFields.Contains(fieldName))
            {
                Debug.LogError(string.Format("当前类{0} 不存在字段:{1},上层同学请检查", GetType().Name, fieldName));
                return 0;
            }

            string[] splitfield = fieldName.Split(new char[] { '|' });
            string datatype = splitfield[0];
            switch (datatype)
            {
                case DATA_TYPE_INT:
                    {
                        Debug.LogError(string.Format("上层人员调用方法错误，请调用参数为Get***Event({0}) 方法", datatype));
                    }
                    break;
                case DATA_TYPE_lONG:
                case DATA_TYPE_lONG2:
                    {

                    }
                    break;
                case DATA_TYPE_STR:
                case DATA_TYPE_DATE_TIME:
                    {
                        Debug.LogError(string.Format("上层人员调用方法错误，请调用参数为Get***Event({0}) 方法", datatype));
                    }
                    break;
                default:
                    Debug.LogError(string.Format("目前不支持的数据类型{0}", datatype));
                    break;
            }
            return 0;
        }
        return value;
    }

    /// <summary>
    /// Seeds each int or long max field with its type's minimum so any real value is larger.
    /// Entries absent from the dictionaries are silently skipped, and string-typed entries are
    /// logged as not needing registration. It runs from initAllData and again from ClearEvent after
    /// the values are zeroed.
    /// </summary>
    private void SetDefaultMaxFieldValue()
    {
        if (listMaxFieldName == null || listMaxFieldName.Count <= 0) return;

        for (int index = 0; index < listMaxFieldName.Count; index++)
        {
            string maxfieldInfo = listMaxFieldName[index];
            string[] splitfield = maxfieldInfo.Split(new char[] { '|' });
            string datatype = splitfield[0];
            switch (datatype)
            {
                case DATA_TYPE_INT:
                    {
                        if (dictDataInt.ContainsKey(maxfieldInfo))
                        {
                            dictDataInt[maxfieldInfo] = int.MinValue;
                        }
                    }
                    break;
                case DATA_TYPE_lONG:
                case DATA_TYPE_lONG2:
                    {
                        if (dictDataLong.ContainsKey(maxfieldInfo))
                        {
                            dictDataLong[maxfieldInfo] = long.MinValue;
                        }
                    }
                    break;
                case DATA_TYPE_STR:
                case DATA_TYPE_DATE_TIME:
                    {
                        Debug.LogError(string.Format("此数据类型{0}不需要注册", datatype));
                    }
                    break;
                default:
                    Debug.LogError(string.Format("目前不支持的数据类型{0}", datatype));
                    break;
            }
        }
    }

    /// <summary>
    /// Mirror of the max seeding that uses each type's maximum, so any real value is smaller.
    /// </summary>
    private void SetDefaultMinFieldValue()
    {
        if (listMinFieldName == null || listMinFieldName.Count <= 0) return;

        for (int index = 0; index < listMinFieldName.Count; index++)
        {
            string minfieldInfo = listMinFieldName[index];
            string[] splitfield = minfieldInfo.Split(new char[] { '|' });
            string datatype = splitfield[0];
            switch (datatype)
            {
                case DATA_TYPE_INT:
                    {
                        if (dictDataInt.ContainsKey(minfieldInfo))
                        {
                            dictDataInt[minfieldInfo] = int.MaxValue;
                        }
                    }
                    break;
                case DATA_TYPE_lONG:
                case DATA_TYPE_lONG2:
                    {
                        if (dictDataLong.ContainsKey(minfieldInfo))
                        {
                            dictDataLong[minfieldInfo] = long.MaxValue;
                        }
                    }
                    break;
                case DATA_TYPE_STR:
                case DATA_TYPE_DATE_TIME:
                    {
                        Debug.LogError(string.Format("此数据类型{0}不需要注册", datatype));
                    }
                    break;
                default:
                    Debug.LogError(string.Format("目前不支持的数据类型{0}", datatype));
                    break;
            }
        }
    }

    /// <summary>
    /// Sets every max/min field that still holds an extreme value back to 0, so a field that never
    /// received data prints as 0 instead of -2147483648 or 2147483647. It compares against both
    /// extremes, so a real recorded int.MaxValue or int.MinValue also becomes 0. The change is
    /// written into the dictionaries, so after ToString those fields compare against 0 until
    /// ClearEvent seeds them again.
    /// </summary>
    private void CheckMinMaxFieldValue()
    {
        // A field listed in both lists is visited twice. The second visit finds 0 and leaves it
        // unchanged.
        List<string> minAndMaxfield = new List<string>();
        if (listMaxFieldName != null && listMaxFieldName.Count > 0)
        {
            minAndMaxfield.AddRange(listMaxFieldName);
        }

        if (listMinFieldName != null && listMinFieldName.Count > 0)
        {
            minAndMaxfield.AddRange(listMinFieldName);
        }

        if (minAndMaxfield != null)
        {
            for (int index = 0; index < minAndMaxfield.Count; index++)
            {
                string maxOrmin = minAndMaxfield[index];
                string[] splitfield = maxOrmin.Split(new char[] { '|' });
                string datatype = splitfield[0];

                switch (datatype)
                {
                    case DATA_TYPE_INT:
                        {
                            int value = 0;
                            if (dictDataInt.TryGetValue(maxOrmin, out value))
                            {
                                if (value == int.MaxValue || value == int.MinValue)
                                {
                                    dictDataInt[maxOrmin] = 0;
                                }
                            }
                        }
                        break;
                    case DATA_TYPE_lONG:
                    case DATA_TYPE_lONG2:
                        {
                            long value = 0;
                            if (dictDataLong.TryGetValue(maxOrmin, out value))
                            {
                                if (value == long.MaxValue || value == long.MinValue)
                                {
                                    dictDataLong[maxOrmin] = 0;
                                }
                            }
                        }
                        break;
                    case DATA_TYPE_STR:
                    case DATA_TYPE_DATE_TIME:
                        {

                        }
                        break;
                    default:
                        Debug.LogError(string.Format("目前不支持的数据类型{0}", datatype));
                        break;
                }
            }
            minAndMaxfield.Clear();
            minAndMaxfield = null;
        }
    }

    /// <summary>
    /// Returns false only once Destroy has nulled the dictionaries. The marks in listNULLFieldName
    /// survive a clear.
    /// </summary>
    public bool ClearEvent()
    {
        if (dictDataInt == null || dictDataString == null || dictDataLong == null) return false;

        // Keys are copied into a list first, so each dictionary is not modified while it is being
        // enumerated.
        List<string> keylist = new List<string>();
        var enumeratorInt = dictDataInt.GetEnumerator();
        while (enumeratorInt.MoveNext())
        {
            keylist.Add(enumeratorInt.Current.Key);
        }

        for (int i = 0; i < keylist.Count; i++)
        {
            dictDataInt[keylist[i]] = 0;
        }
        keylist.Clear();

        var enumeratorString = dictDataString.GetEnumerator();
        while (enumeratorString.MoveNext())
        {
            keylist.Add(enumeratorString.Current.Key);
        }

        for (int i = 0; i < keylist.Count; i++)
        {
            dictDataString[keylist[i]] = string.Empty;
        }
        keylist.Clear();

        var enumeratorLong = dictDataLong.GetEnumerator();
        while (enumeratorLong.MoveNext())
        {
            keylist.Add(enumeratorLong.Current.Key);
        }
        for (int i = 0; i < keylist.Count; i++)
        {
            dictDataLong[keylist[i]] = 0;
        }
        keylist.Clear();

        // Seeding has to follow the zeroing, or max and min fields would restart at 0.
        SetDefaultMaxFieldValue();
        SetDefaultMinFieldValue();
        return true;
    }

    /// <summary>
    /// Marks a full "type|name" entry for placeholder output and ignores duplicates. The key is not
    /// checked against listAllFields, so an unregistered key has no effect on the output.
    /// </summary>
    public void SetFieldNameNull(string fieldName)
    {
        if (!listNULLFieldName.Contains(fieldName))
        {
            listNULLFieldName.Add(fieldName);
        }
    }

    /// <summary>
    /// In compact mode it returns one line: the log name, then every value, all separated by pipes.
    /// For example, a LogName of "SafeX" with an int 3 and an empty string gives "X|3|0". When
    /// logFormatIsDebug is true it writes one "name=value" line per field instead. Null-marked
    /// fields get composite-format placeholders numbered in registration order, e.g. two such
    /// fields give "{0}" and "{1}".
    /// </summary>
    public string ToString(bool logFormatIsDebug)
    {
        // This runs first so that untouched max/min seeds print as 0. It changes the stored
        // values.
        CheckMinMaxFieldValue();
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        string logname = LogName();
        if (logname != null)
        {
            // Replace removes every "Safe" in the name, not just the leading one, e.g.
            // "SafeItemSafeFlow" becomes "ItemFlow".
            if (logname.StartsWith("Safe"))
            {
                logname = logname.Replace("Safe", string.Empty);
            }
            // When LogName returns null no name segment is written, so the compact-mode segment
            // check below fails and string.Empty is returned.
            builder.Append(logname).Append("|");
        }

        int placeHolder = 0;
        for (int index = 0; index < listAllFields.Count; index++)
        {
            string allField = listAllFields[index];
            string[] splitfield = allField.Split(new char[] { '|' });
            string datatype = splitfield[0];
            // The bare name after the pipe is printed only in debug mode.
            string showname = splitfield[1];
            if (logFormatIsDebug)
            {
                builder.Append(showname).Append("=");
            }
            if (listNULLFieldName.Contains(allField))
            {
                builder.Append("{");
                builder.Append(placeHolder);
                builder.Append("}");
                placeHolder++;
            }
            else
            {
                switch (datatype)
                {
                    case DATA_TYPE_INT:
                        {
                            builder.Append(dictDataInt[allField]);

                        }
                        break;
                    case DATA_TYPE_lONG:
                    case DATA_TYPE_lONG2:
                        {
                            builder.Append(dictDataLong[allField]);
                        }
                        break;
                    case DATA_TYPE_STR:
                    case DATA_TYPE_DATE_TIME:
                        {
                            string value = dictDataString[allField];
                            if (value != null)
                            {
                                // Null and empty text both print "0", the same as a stored "0".
                                if (string.IsNullOrEmpty(value))
                                {
                                    builder.Append("0");
                                }
                                else
                                {
                                    // Pipes are removed from values because the pipe separates
                                    // fields, e.g. "a|b" prints as "ab". This keeps the segment
                                    // count checked below correct.
                                    if (value.IndexOf("|") >= 0)
                                    {
                                        value = value.Replace("|", string.Empty);
                                    }
                                    builder.Append(value);
                                }
                            }
                            else
                            {
                                builder.Append("0");
                            }
                        }
                        break;

                }
            }
            // Debug mode ends every field with a newline. Compact mode puts a pipe between fields
            // but none after the last one.
            if (logFormatIsDebug)
            {
                builder.AppendLine();
            }
            else if (index < listAllFields.Count - 1)
            {
                builder.Append("|");
            }
        }
        string str = builder.ToString();
        builder = null;
        if (!logFormatIsDebug)
        {
            // Compact output must split into the name segment plus one per field, e.g. three
            // fields give "N|a|b|c", which is 4 segments. Any other count logs an error and
            // returns string.Empty. Debug output is not checked.
            int len = str.Split(new char[] { '|' }).Length;
            if (len == listAllFields.Count + 1)
            {
                return str;
            }
            else
            {
                Debug.LogError(string.Format("tostring输出的格式不对,不可能啊"));
                return string.Empty;
            }
        }
        else
        {
            return str;
        }
    }

    /// <summary>
    /// Clears and nulls every collection. After this, ClearEvent is the only method that checks for
    /// the nulled state, and it returns false.
    /// </summary>
    public void Destroy()
    {
        if (listAllFields != null)
        {
            listAllFields.Clear();
            listAllFields = null;
        }
        if (dictDataInt != null)
        {
            dictDataInt.Clear();
            dictDataInt = null;
        }
        if (dictDataString != null)
        {
            dictDataString.Clear();
            dictDataString = null;
        }
        if (dictDataLong != null)
        {
            dictDataLong.Clear();
            dictDataLong = null;
        }
        if (listMaxFieldName != null)
        {
            listMaxFieldName.Clear();
            listMaxFieldName = null;
        }
        if (listMinFieldName != null)
        {
            listMinFieldName.Clear();
            listMinFieldName = null;
        }
        if (listNULLFieldName != null)
        {
            listNULLFieldName.Clear();
            listNULLFieldName = null;
        }
    }
}
