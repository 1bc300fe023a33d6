/*
 * Toggle editor for a bool: ParseValue stores the value, Start shows it on the toggle, and
 * GetCoreData reads the toggle's current state back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BooleanInput : MonoBehaviour, IInputField {
	public Text label;
	public Toggle toggle;

	private Type boolType;
	private object boolValue;

	private System.Action validateAction;
	public System.Action ValidateAction {
		get {
			return validateAction; 
		}

		set {
			validateAction = value; 
		}
	}


	public object GetCoreData() {
		return toggle.isOn;
	}

	public void ParseValue(object data, Type dataType) {
		this.boolType = dataType;
		this.boolValue = data;
	}

	public void ValidateData() {
		if(validateAction != null) {
			validateAction();
		}
	}

	void Start() {
		// ParseValue must run before Start, because the stored value is unboxed to bool here.
		toggle.isOn = (bool)boolValue;
	}
}
