using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class PrimativeInput : MonoBehaviour, IInputField
{
    public Text fieldName;
    public InputField input;
    public FieldInfo fieldInfo;
    public object fieldOwner;

    Action validateAction;
    public Action ValidateAction
    {
        get
        {
            return validateAction;
        }
        set
        {
            validateAction = value;
        }
    }

    object parsingData;
    Type dataType;

    /// <summary>
    /// Without an action it writes to fieldInfo on fieldOwner, so both must be set in that case.
    /// </summary>
    public void ValidateData()
    {
        if (validateAction != null)
        {
            validateAction();
        } else
        {
            if (dataType == null)
            {
                dataType = fieldInfo.FieldType;
            }

            object data = GetCoreData();
            fieldInfo.SetValue(fieldOwner, data);
        }
    }

    /// <summary>
    /// The text is filled in Start, so ParseValue must run before the first frame of this object.
    /// </summary>
    void Start ()
    {
        input.text = parsingData != null ? parsingData.ToString() : string.Empty;
    }

    /// <summary>
    /// Parse throws on empty or malformed text, e.g. "1.5" for an int; any other type returns null.
    /// </summary>
    public object GetCoreData()
    {
        object retVal = null;

        if (dataType == typeof(int))
        {
            retVal = int.Parse(input.text);
        }
        else if (dataType == typeof(float))
        {
            retVal = float.Parse(input.text);
        }
        else if (dataType == typeof(long))
        {
            retVal = long.Parse(input.text);
        }
        else if (dataType == typeof(string))
        {
            retVal = input.text;
        }

        return retVal;
    }

    public void ParseValue(object data, Type dataType)
    {
        parsingData = data;
        this.dataType = dataType;
    }
}
