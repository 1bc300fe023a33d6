/*
 * Dialog holding input fields: ValidateData calls each field's ValidateData in the order they were
 * added, and Close destroys the whole dialog object without validating.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Reflection;
using UnityEngine.SceneManagement;
using CydaFen;

public class SubDialog : MonoBehaviour
{
    public Transform container;
    public Button btnOK;
    public Button btnCancel;
    
    public FieldInfo fieldInfo;
    public List<IInputField> listInputFields = new List<IInputField>();

    public void AddInputField(IInputField inputField)
    {
        listInputFields.Add(inputField);
    }


    /// <summary>
    /// Unity defers Destroy to the end of the frame, so code after Close in the same handler still
    /// runs.
    /// </summary>
    internal void Close()
    {
        GameObject.Destroy(gameObject);
    }

    public void ValidateData()
    {
        foreach(IInputField inputField in listInputFields)
        {
            inputField.ValidateData();
        }
    }
}
