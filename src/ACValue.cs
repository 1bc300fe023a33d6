/*
 * Keeps a number or a string as TEA-encrypted text and decrypts it when read. Create encrypts the
 * value's text and records its type from T. The arithmetic operators read both operands back as
 * one shared type and build a new encrypted result. GetSecureValue fully decrypts at most about
 * once per interval and otherwise reads the parsed copy kept by GetUnsecureValue. SetValue and
 * SetValue_Fast replace the ciphertext only when the types match, and they mark that parsed copy
 * as stale.
 */
using UnityEngine;
using System;

[Serializable]
public class ACValue
{
    /// <summary>
    /// The one stored source of the value; cachedValue only holds a parsed copy of what this
    /// decrypts to.
    /// </summary>
    public string encryptedValue;
    
    /// <summary>
    /// Member order matters: GetMasterValueType compares types by position, Int &lt; Long &lt;
    /// Float &lt; String.
    /// </summary>
    public ACValueType_Ordered valueType;

    object cachedValue;
    /// <summary>
    /// Real time of the last full decrypt in GetSecureValue; it is zero until then, so the first
    /// secure read always decrypts.
    /// </summary>
    float markTime;

    public enum ACValueType_Ordered
    {
        Int,
        Long,
        Float,
        String,
    }

    #region operator
    /// <summary>
    /// Each operator returns a new ACValue and leaves both operands untouched; the result type
    /// comes from GetMasterValueType.
    /// </summary>
    public static ACValue operator + (ACValue a, ACValue b)
    {
        ACValueType_Ordered masterValueType = GetMasterValueType(a, b);
        return OperatorOn2ACValue(a, b, masterValueType, ACOperator.Add);
    }

    public static ACValue operator - (ACValue a, ACValue b)
    {
        ACValueType_Ordered masterValueType = GetMasterValueType(a, b);
        return OperatorOn2ACValue(a, b, masterValueType, ACOperator.Sub);
    }
    public static ACValue operator * (ACValue a, ACValue b)
    {
        ACValueType_Ordered masterValueType = GetMasterValueType(a, b);
        return OperatorOn2ACValue(a, b, masterValueType, ACOperator.Mul);
    }
    public static ACValue operator / (ACValue a, ACValue b)
    {
        ACValueType_Ordered masterValueType = GetMasterValueType(a, b);
        return OperatorOn2ACValue(a, b, masterValueType, ACOperator.Div);
    }


    public enum ACOperator
    {
        Add, Sub, Mul, Div,
    }

    /// <summary>
    /// If a is String, the result is String whatever b is; otherwise the later type in enum order
    /// wins. Int with Float gives Float, Long with Int gives Long, and Int with String gives
    /// String.
    /// </summary>
    private static ACValueType_Ordered GetMasterValueType(ACValue a, ACValue b)
    {
        ACValueType_Ordered master = ACValueType_Ordered.String;
        if (a.valueType != ACValueType_Ordered.String)
        {
            if (a.valueType < b.valueType)
            {
                master = b.valueType;
            }
            else
            {
                master = a.valueType;
            }
        }
        return master;
    }

    /// <summary>
    /// Both operands are read back as the chosen type, so a narrower operand is parsed from its
    /// text as the wider one; a Long holding 3, read as float, parses "3" to 3f.
    /// </summary>
    private static ACValue OperatorOn2ACValue(ACValue a, ACValue b, ACValueType_Ordered masterValueType, ACOperator oper)
    {
        
        if (masterValueType == ACValueType_Ordered.Int)
        {
            if (oper == ACOperator.Add)
            {
                return Create<int>(a.GetSecureValue<int>() + b.GetSecureValue<int>());
            }
            else if (oper == ACOperator.Sub)
            {
                return Create<int>(a.GetSecureValue<int>() - b.GetSecureValue<int>());
            }
            else if (oper == ACOperator.Mul)
            {
                return Create<int>(a.GetSecureValue<int>() * b.GetSecureValue<int>());
            }
            else if (oper == ACOperator.Div)
            {
                return Create<int>(a.GetSecureValue<int>() / b.GetSecureValue<int>());
            }
        }
        else if (masterValueType == ACValueType_Ordered.Long)
        {
            if (oper == ACOperator.Add)
            {
                return Create<long>(a.GetSecureValue<long>() + b.GetSecureValue<long>());
            }
            else if (oper == ACOperator.Sub)
            {
                return Create<long>(a.GetSecureValue<long>() - b.GetSecureValue<long>());
            }
            else if (oper == ACOperator.Mul)
            {
                return Create<long>(a.GetSecureValue<long>() * b.GetSecureValue<long>());
            }
            else if (oper == ACOperator.Div)
            {
                return Create<long>(a.GetSecureValue<long>() / b.GetSecureValue<long>());
            }
        }
        else if (masterValueType == ACValueType_Ordered.Float)
        {
            if (oper == ACOperator.Add)
            {
                return Create<float>(a.GetSecureValue<float>() + b.GetSecureValue<float>());
            }
            else if (oper == ACOperator.Sub)
            {
                return Create<float>(a.GetSecureValue<float>() - b.GetSecureValue<float>());
            }
            else if (oper == ACOperator.Mul)
            {
                return Create<float>(a.GetSecureValue<float>() * b.GetSecureValue<float>());
            }
            else if (oper == ACOperator.Div)
            {
                return Create<float>(a.GetSecureValue<float>() / b.GetSecureValue<float>());
            }
        }
        else if (masterValueType == ACValueType_Ordered.String)
        {
            // String supports only Add, which joins the two decrypted texts; Sub, Mul and Div on
            // String fall through to null.
            if (oper == ACOperator.Add)
            {
                return Create<string>(a.GetSecureValue<string>() + b.GetSecureValue<string>());
            }
        }

        return null;
    }

    #endregion

    /// <summary>
    /// Stores the value's text form (a null value becomes empty text). The type comes from the
    /// static T, not the runtime value, so Create&lt;object&gt;(5) is recorded as String.
    /// </summary>
    public static ACValue Create<T>(T value)
    {
        ACValue v = new ACValue();
        v.encryptedValue = TEA.Encrypt(value + string.Empty);
        v.valueType = v.GetACValueType<T>(value);
        return v;
    }

    /// <summary>
    /// Starts true so that the first GetUnsecureValue decrypts; both setters set it again.
    /// </summary>
    bool valueChanged = true;
    /// <summary>
    /// Decrypts only after a SetValue call or when the cached object was read as another type, so
    /// an Int value read as float is parsed again; otherwise returns the cached object.
    /// </summary>
    public T GetUnsecureValue<T>()
    {
        if (valueChanged || !(cachedValue is T))
        {
            cachedValue = GetIntermediateObject<T>(TEA.Decrypt(encryptedValue));
            valueChanged = false;
        }
        return (T)cachedValue;
    }

    const float constIntervalSec = 1;
    /// <summary>
    /// A default of -1 means one second. With it, calls at 5.0, 5.4 and 6.2 seconds decrypt, use
    /// the cache, and then decrypt again, moving markTime to 6.2. A full decrypt here returns a
    /// fresh parse without refreshing cachedValue.
    /// </summary>
    public T GetSecureValue<T>(float intervalSec = -1)
    {
        if (intervalSec == -1)
        {
            intervalSec = constIntervalSec;
        }
        
        if (markTime != 0)
        {
            if (intervalSec != -1)
            {
                if ((Time.realtimeSinceStartup - markTime) < intervalSec)
                {
                    return GetUnsecureValue<T>();
                }
            }
        }
        markTime = Time.realtimeSinceStartup;

        string decryptedStr = TEA.Decrypt(encryptedValue);
        return GetIntermediateObject<T>(decryptedStr);
    }

    /// <summary>
    /// Copies the other value's ciphertext as it is, with no re-encryption. On a type mismatch it
    /// logs and keeps the old value.
    /// </summary>
    public void SetValue_Fast(ACValue newValue)
    {
        if (this.valueType != newValue.valueType)
        {
            Debug.LogError("ac value tyupe not match");
            return;
        }
        encryptedValue = newValue.encryptedValue;
        valueChanged = true;
    }

    /// <summary>
    /// The check uses T, so SetValue&lt;int&gt; on a Float value is logged and rejected, and the
    /// stored value stays as it was.
    /// </summary>
    public void SetValue<T>(T newValue)
    {
        if (this.valueType != GetACValueType<T>(newValue))
        {
            Debug.LogError("ac value tyupe not match");
            return;
        }
        encryptedValue = TEA.Encrypt(newValue + string.Empty);
        valueChanged = true;
    }

    Type intType = typeof(int);
    Type floatType = typeof(float);
    Type longType = typeof(long);
    Type stringType = typeof(string);
    /// <summary>
    /// Only int, float and long are parsed; any other T gets the decrypted text itself, so T must
    /// be string or a type a string converts to, such as object.
    /// </summary>
    T GetIntermediateObject<T>(string decryptedStr)
    {
        Type t = typeof(T);

        if (t == intType)
        {
            return (T)((object)int.Parse(decryptedStr));
        }
        else if (t == floatType)
        {
            return (T)((object)float.Parse(decryptedStr));
        }
        else if (t == longType)
        {
            return (T)((object)long.Parse(decryptedStr));
        }
        return (T)((object)decryptedStr);
    }

    /// <summary>
    /// The value argument is never read; only typeof(T) decides, and any type other than int, float
    /// or long maps to String.
    /// </summary>
    ACValueType_Ordered GetACValueType<T>(T value)
    {
        Type t = typeof(T);
        if (t == typeof(int))
        {
            return ACValueType_Ordered.Int;
        }
        else if (t == typeof(float))
        {
            return ACValueType_Ordered.Float;
        }
        else if (t == typeof(long))
        {
            return ACValueType_Ordered.Long;
        }
        return ACValueType_Ordered.String;
    }
}
