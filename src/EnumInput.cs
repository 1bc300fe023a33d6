/*
 * Dropdown editor for an enum value. ParseValue stores the type and current value. Start fills in
 * alphabetically sorted names and selects the current one. ValidateData either runs ValidateAction
 * or writes the selected value into fieldInfo on fieldOwner.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class EnumInput : MonoBehaviour, IInputField {
	public Text fieldName;
	public Dropdown dropDown;
	public FieldInfo fieldInfo;
	public object fieldOwner;

	private System.Action validateAction;

	private Type enumType;
	private object enumValue;


	//=========

	public System.Action ValidateAction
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

	void Start () {
		dropDown.ClearOptions();
		List<Dropdown.OptionData> listOpData = new List<Dropdown.OptionData>();

		List<string> tempList = new List<string>();
		foreach(var enm in Enum.GetValues(enumType)) {
			string enumStr = enm.ToString();
			tempList.Add(enumStr);
		}
		tempList.Sort((string a, string b)=> {
			return string.Compare(a.ToString(), b.ToString());
		});

		foreach(var s in tempList) {
			listOpData.Add(new Dropdown.OptionData(s));
		}
		dropDown.AddOptions(listOpData);

		string valueStr = enumValue.ToString();
		int index = 0;
		// Finds the position of the current value's name in the sorted list; if no name matches,
		// index ends equal to the option count.
		foreach(var op in tempList) {
			if(op == valueStr) {
				break;
			}
			index ++;
		}
		dropDown.value = index;
	}

	public void ValidateData() {
		// A set callback takes priority, and the reflective write is skipped.
		if(validateAction != null) {
			validateAction();
			return;
		}

		if(enumType == null) {
			enumType = fieldInfo.FieldType;
		}
		object val = GetCoreData();

		fieldInfo.SetValue(fieldOwner, val);
	}

	public object GetCoreData() {
		// Turns the selected option's text back into an enum value of enumType.
		return Enum.Parse(enumType, dropDown.options[dropDown.value].text);
	}

	public void ParseValue(object data, Type dataType) {
		enumType = dataType;
		enumValue = data;
	}
}
