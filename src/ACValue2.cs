/*
 * Holds a counter as TEA-encrypted text, with its type taken from T in Create. Get decrypts and
 * parses on every call and keeps the result, while GetFast returns that kept object once there is
 * one. The operators rewrite the left operand through Set and return that same instance.
 */
using UnityEngine;
using System;

/// <summary>
/// it is used to store system counter <int,float,bool>, since it store value in string format, it can used in save system directly and be encrypted
/// </summary>
public class ACValue2 : ICloneable
{
    public string encryptedValue;
    object cachedValue;
    /// <summary>
    /// Only Create sets this. An instance made with new keeps null, so the operators treat it as
    /// text, and Set never changes it.
    /// </summary>
    Type valueType;

    static Type intType = typeof(int);
    static Type floatType = typeof(float);
    static Type boolType = typeof(bool);
    static Type longType = typeof(long);
    static Type stringType = typeof(string);

    /// <summary>
    /// Changes a in place and returns a itself, so c = a + 1 also changes a. For int and long, b
    /// must be a boxed value of exactly that type. For float, b's text is parsed, so 1.5f + 2 gives
    /// 3.5f. Every other recorded type, bool included, is joined as text.
    /// </summary>
    public static ACValue2 operator +(ACValue2 a, object b)
    {
        Type tA = a.GetValueType();
        
        if (tA == intType)
        {
            a.Set(a.Get<int>() + (int)b);
        }
        else if (tA == floatType)
        {
			a.Set(a.Get<float>() + float.Parse(b.ToString()));
        }
        else if (tA == longType)
        {
            a.Set(a.Get<long>() + (long)b);
        }
        else
        {
            //only for strign
            a.Set(a.Get<string>() + (string)b);
        }

        return a;
    }

    /// <summary>
    /// -, * and / leave a unchanged for any type other than int, float and long.
    /// </summary>
    public static ACValue2 operator -(ACValue2 a, object b)
    {
        Type tA = a.GetValueType();

        if (tA == intType)
        {
            a.Set(a.Get<int>() - (int)b);
        }
        else if (tA == floatType)
        {
            a.Set(a.Get<float>() - float.Parse(b.ToString()));
        }
        else if (tA == longType)
        {
            a.Set(a.Get<long>() - (long)b);
        }

        return a;
    }

    public static ACValue2 operator *(ACValue2 a, object b)
    {
        Type tA = a.GetValueType();

        if (tA == intType)
        {
            a.Set(a.Get<int>() * (int)b);
        }
        else if (tA == floatType)
        {
            a.Set(a.Get<float>() * float.Parse(b.ToString()));
        }
        else if (tA == longType)
        {
            a.Set(a.Get<long>() * (long)b);
        }

        return a;
    }

    
    public static ACValue2 operator /(ACValue2 a, object b)
    {
        Type tA = a.GetValueType();

        if (tA == intType)
        {
            a.Set(a.Get<int>() / (int)b);
        }
        else if (tA == floatType)
        {
            a.Set(a.Get<float>() / float.Parse(b.ToString()));
        }
        else if (tA == longType)
        {
            a.Set(a.Get<long>() / (long)b);
        }

        return a;
    }

    /// <summary>
    /// Caches the raw object passed in, so a later GetFast&lt;T&gt; must ask for that object's
    /// exact type; valueType is left as it was.
    /// </summary>
    public void Set(object value)
    {
        encryptedValue = TEA.Encrypt(value + string.Empty);
        cachedValue = value;
    }

    Type GetValueType()
    {
        return valueType;
    }

    /// <summary>
    /// Decrypts and parses on every call, then replaces the cache with the parsed value.
    /// </summary>
    public T Get<T> () {
        string decryptedStr = TEA.Decrypt(encryptedValue);
        T v = (T)ParseValue<T>(decryptedStr);
        cachedValue = v;
        return v;
    }

    /// <summary>
    /// After Create the cache is empty until the first Get or Set, so the first call here decrypts.
    /// </summary>
    public T GetFast<T>()
    {
        if (cachedValue == null)
        {
            return Get<T>();
        }
        else
        {
            return (T)cachedValue;
        }
    }

    object ParseValue<T>(string decryptedStr)
    {
        Type t = typeof(T);

        if (t == intType)
        {
            return int.Parse(decryptedStr);
        }
        else if (t == floatType)
        {
            return float.Parse(decryptedStr);
        }
        else if (t == boolType)
        {
            return bool.Parse(decryptedStr);
        }
        else if (t == longType)
        {
            return long.Parse(decryptedStr);
        }
        else
        {
            return decryptedStr;
        }
    }

    public static ACValue2 Create<T>(T value)
    {
        ACValue2 v = new ACValue2();
        v.encryptedValue = TEA.Encrypt(value + string.Empty);
        v.valueType = typeof(T);
        return v;
    }

    /// <summary>
    /// Shallow copy: the clone starts with the same ciphertext and cached object, and a later Set
    /// on either one replaces only its own fields.
    /// </summary>
    public object Clone () {
        return this.MemberwiseClone();
    }
}
