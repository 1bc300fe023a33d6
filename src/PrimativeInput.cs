/*
 * Text-box editor for an int, float, long or string. ParseValue stores the starting value and
 * type, Start shows it, and GetCoreData parses the current text back. ValidateData runs the
 * assigned action if there is one; otherwise it writes the parsed value to fieldInfo on
 * fieldOwner, which must both be set then.
 */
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

    public void ValidateData()
    {
        if (validateAction != null)
        {
            validateAction();
        } else
        {
            // Without ParseValue the type comes from the field, so the input can be bound through
            // fieldInfo alone.
            if (dataType == null)
            {
                dataType = fieldInfo.FieldType;
            }

            object data = GetCoreData();
            fieldInfo.SetValue(fieldOwner, data);
        }
    }

    void Start ()
    {
        // Start runs on the first frame after instantiation, so a ParseValue call made right after
        // creating the input is already in place; a null value shows empty text.
        input.text = parsingData != null ? parsingData.ToString() : string.Empty;
    }

    /// <summary>
    /// Empty or malformed text, e.g. "1.5" for an int, keeps the value the input was shown with;
    /// any other type returns null.
    /// </summary>
    public object GetCoreData()
    {
        object retVal = null;
        int intVal;
        float floatVal;
        long longVal;

        if (dataType == typeof(int))
        {
            retVal = int.TryParse(input.text, out intVal) ? intVal : parsingData;
        }
        else if (dataType == typeof(float))
        {
            retVal = float.TryParse(input.text, out floatVal) ? floatVal : parsingData;
        }
        else if (dataType == typeof(long))
        {
            retVal = long.TryParse(input.text, out longVal) ? longVal : parsingData;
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
