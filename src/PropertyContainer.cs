/*
 * Stores values of any type under string keys and reads them back as a requested type, converting
 * when needed. Get parses enums and primitives from the stored value's string form and
 * deserializes non-primitive structs from it with Json.NET. Stored values of another type are read
 * as SlotSave through SlotSave.Upgrade, which also writes the result back into dic. A missing key
 * gives the caller's default.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PropertyContainer
{
    public Dictionary<string, object> dic = new Dictionary<string, object>();
    public bool ContainKey(string key)
    {
        return dic.ContainsKey(key);
    }

    public void Set(string key, object value)
    {
        dic[key] = value;
    }

    public T Get<T>(string key, T defaultValue = default)
    {
        if (dic.TryGetValue(key, out object val))
        {
            Type tType = typeof(T);
            if (tType.IsEnum)
            {
                // Works from the string form, so a stored int 2 becomes "2" and parses to the enum
                // member with value 2. A stored name such as "Easy" also parses; an unknown name
                // throws.
                return (T)Enum.Parse(tType, val.ToString());
            }else if (!(tType.IsPrimitive) && tType.IsValueType && val.GetType() != tType)
            {
                T testVal = Activator.CreateInstance<T>();
                testVal = JsonConvert.DeserializeAnonymousType<T>(val.ToString(), testVal);
                return testVal;
            }
            else
            if (tType.IsPrimitive)
            {

                // Parses the string form even when val is already T, so a stored long 5 read as
                // int becomes "5" and then 5.
                return ConvertPrimitiveTo<T>(val);
            }

            //upgrade data
            if (typeof(T) != val.GetType() && typeof(T) == typeof(SlotSave))
            {
                // The upgraded value replaces the stored one, so later reads of this key take the
                // direct cast below.
                SlotSave newVal = SlotSave.Upgrade(val);
                dic[key] = newVal;
                return (T)(object)newVal;
            }
            // Reference types with a mismatched stored type throw InvalidCastException here.
            return (T)val;
        }
        return defaultValue;
    }

    private T ConvertPrimitiveTo<T>(object val)
    {
        Type tType = typeof(T);
        if (tType == typeof(int))
        {
            return (T)(object)int.Parse(val.ToString());
        }
        else if (tType == typeof(float))
        {
            return (T)(object)float.Parse(val.ToString());
        }
        else if (tType == typeof(bool))
        {
            return (T)(object)bool.Parse(val.ToString());
        }
        else if (tType == typeof(long))
        {
            return (T)(object)long.Parse(val.ToString());
        }
        // Covers the remaining primitives, such as double or byte, by converting from the string.
        return (T)Convert.ChangeType(val.ToString(), tType);
    }

    public void AddUnique(string key, object value)
    {
        // An existing key is overwritten, so the key keeps only the newest value.
        if (ContainKey(key))
        {
            Set(key, value);
        }
        else
        {
            dic.Add(key, value);
        }
    }
}
