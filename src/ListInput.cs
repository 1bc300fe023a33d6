/*
 * Holds the UI parts and data references for a list or dictionary editor. ValidateData only runs
 * ValidateAction, and GetCoreData always returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class ListInput : MonoBehaviour, IInputField {
	public List<ListInputItem> listInputItem = new List<ListInputItem>();

	//======
	public Text fieldName;
	public Transform container;
	public Button btnAdd;
	public FieldInfo fieldInfo;
	public object fieldOwner;
	public object valueData;

	public Action<int> OnRemove;
	public Action<int> OnEditKey;
	public Action<int> OnEditValue;

	public List<object> listKeys;
	public List<object> listValues;
	public IDictionary iDic;

	public List<DicItem> listDicItem = new List<DicItem>();

	//======

	public Action validateAction;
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

	//======

	public void ValidateData() {
		// No null check here: ValidateAction must be assigned before this runs.
		validateAction();
	}

	public object GetCoreData() {
		return null;
	}

	public void ParseValue(object value, Type dataType) {
	}
}
