/*
 * Holds a dictionary row's label, buttons and reflected field with owner.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class DicItem : MonoBehaviour {
	public Text label;
	public Button btnKey;
	public Button btnValue;
	public Button btnRemove;
	public FieldInfo fieldInfo;
	public object fielOwner;
}
