/*
 * Holds one list row's edit and remove buttons and label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListInputItem : MonoBehaviour {
	public Button btnEdit;
	public Button btnRemove;
	public Text label;
}
