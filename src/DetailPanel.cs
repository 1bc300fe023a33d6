/*
 * Collects input fields, and Validate calls ValidateData on each in the order they were added, so
 * every field writes back its edited value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class DetailPanel : MonoBehaviour
{
    public Transform container;
    List<IInputField> listInputFields = new List<IInputField>();

    public void AddInputField(IInputField inputField)
    {
        listInputFields.Add(inputField);
    }
    
    public void Validate ()
    {
        foreach(IInputField inputField in listInputFields)
        {
            inputField.ValidateData();
        }
    }
}
