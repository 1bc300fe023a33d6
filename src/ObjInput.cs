/*
 * A row with a label and an Edit button that holds no value itself: GetCoreData returns null,
 * ParseValue does nothing, and ValidateData only runs the action its creator assigned, if any.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ObjInput : MonoBehaviour, IInputField
{
    public Text label;
    public Button btnEdit;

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

    public void ValidateData()
    {
        if (validateAction != null)
        {
            validateAction();
        }
    }

    public object GetCoreData()
    {
        return null;
    }

    public void ParseValue(object data, Type dataType)
    {
    }
}
