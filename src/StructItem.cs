/*
 * A label-and-button row that shows its fieldInfo's name in Start, so fieldInfo must be set before
 * then; every IInputField member is empty, and ValidateAction ignores assignments and always reads
 * back null.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;


public class StructItem : MonoBehaviour, IInputField
{
    public Text label;
    public Button btnEdit;

    public FieldInfo fieldInfo;
    public object fieldOwner;

    public System.Action ValidateAction
    {
        get
        {
            return null;
        }

        set
        {
        }
    }

	void Start () {
        label.text = this.fieldInfo.Name;
    }

    public void ValidateData()
    {
    }

    public object GetCoreData()
    {
        return null;
    }

    public void ParseValue(object data, Type dataType)
    {
    }
}
