/*
 * Drives the config editor screen. Start builds an alphabetical button list of ObjIDs. Clicking
 * one loads or creates its ConfigItem and lists every ConfigProperty subtype, with a checkmark
 * where the item already has one. Clicking a subtype shows the stored property in a NodeContainer,
 * or a fresh instance if none is stored. Add, Update and Delete change that property and then
 * Refresh and Export. The selection fields are shared across calls, so OnClickObjID must run
 * before OnClickConfig.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CydaFen;

public class ConfigSceneView : MonoBehaviour {
	public static ConfigSceneView Ins;

	public Transform ObjIDContainer;
	public Transform configPropContainer;
	public Transform detailPropContainer;
	public DetailPanel detailPanel;
	public Transform subDialogLayer;

	public Button btnSaveToClound;
	public Button btnLoadFromClound;
	public Button btnReturnToGame;

	public Transform Layer1;
	public InputField inputField;
	public Button btnInputFieldOK;

	//=============
	private UnityEngine.Object menuItemObj;
	private UnityEngine.Object resPrimativeInput;
	private UnityEngine.Object resEnumInput;
	private UnityEngine.Object resListInput;
	private UnityEngine.Object resListInputItem;
	private UnityEngine.Object resSubDialog;
	private UnityEngine.Object resDicItem;
	private UnityEngine.Object resStructItem;
	private UnityEngine.Object resNodeContainer;

	/// <summary>
	/// Kept so a click can reset every ObjID button to white before graying the chosen one.
	/// </summary>
	private List<ConfigMenuItem> listObjIDs = new List<ConfigMenuItem>();
	private List<ConfigMenuItem> listConfigPropItems = new List<ConfigMenuItem>();
	private List<Transform> listDetailTransform = new List<Transform>();

	/// <summary>
	/// Current selection; OnClickObjID sets the first two, OnClickConfig the rest.
	/// </summary>
	private ObjID selectedObjID;
	private ConfigItem interactConfigItem;
	private Type interactingCfgType;
	private ConfigProperty interactConfigProp;
	private NodeContainer nodeContainer;

	private ConfigMenuItem selectingCfgPropItem;

	//=============

	void Awake() {
		Ins = GetComponent<ConfigSceneView>();
	}

	void Start () {
		//load resources
		menuItemObj = Resources.Load("ConfigScene/MenuItem");
		resPrimativeInput = Resources.Load("ConfigScene/PrimativeInput");
		resEnumInput = Resources.Load("ConfigScene/EnumInput");
		resListInput = Resources.Load("ConfigScene/ListInput");
		resListInputItem = Resources.Load("ConfigScene/ListInputItem");
		resSubDialog = Resources.Load("ConfigScene/SubDialog");
		resDicItem = Resources.Load("ConfigScene/DicItem");
		resStructItem = Resources.Load("ConfigScene/StructItem");
		resNodeContainer = Resources.Load("ConfigScene/NodeContainer");

		//======

		List<ObjID> list = new List<ObjID>((ObjID[])Enum.GetValues(typeof(ObjID)));
		// Sorting by name gives an alphabetical menu rather than declaration order.
		list.Sort((x,y)=> {
			return string.Compare(x.ToString(), y.ToString());
		});
		foreach(var objID in list) {
			// None is left out of the menu.
			if(objID == ObjID.None) {
				continue;
			}

			GameObject itemObj = Instantiate(menuItemObj) as GameObject;
			ConfigMenuItem menuItem = itemObj.GetComponent<ConfigMenuItem>();
			listObjIDs.Add(menuItem);
			Utils.SetParent(menuItem.transform, ObjIDContainer);
			menuItem.label.text = objID.ToString();
			menuItem.model = objID;

			menuItem.btn.onClick.AddListener(()=> {
				OnClickObjID(objID);

				//color
				foreach(var item in listObjIDs) {
					item.SetColor(Color.white);
				}
				menuItem.SetColor(Color.gray);
			});
		}


		//===========
		btnSaveToClound.onClick.AddListener(()=> {
			Layer1.gameObject.SetActive(true);
			inputField.text = ConfigSceneCrl.Ins.SaveToClound();

			// Both cloud buttons reuse one OK button, so old handlers are removed first; otherwise
			// one press would run both actions.
			btnInputFieldOK.onClick.RemoveAllListeners();
			btnInputFieldOK.onClick.AddListener(()=> {
				Layer1.gameObject.SetActive(false);
			});
		});

		btnLoadFromClound.onClick.AddListener(()=> {
			Layer1.gameObject.SetActive(true);
			inputField.text = string.Empty;

			btnInputFieldOK.onClick.RemoveAllListeners();
			btnInputFieldOK.onClick.AddListener(()=> {
				// An empty paste is ignored and the overlay stays open.
				if(inputField.text == string.Empty) {
					return;
				}
				ConfigSceneCrl.Ins.LoadFromClound(inputField.text);
				Layer1.gameObject.SetActive(false);

				// Reloading the scene rebuilds every view from the newly loaded data.
				SceneManager.LoadScene("ConfigScene");
			});
		});

		btnReturnToGame.onClick.RemoveAllListeners();
		btnReturnToGame.onClick.AddListener(()=> {
			EventManager.fire(CydaFen.GameEvent.Input_FinishConfig.ToString(), null, false);	
		});
	}

	public void OnClickDelete() {
		// The selected item must already be stored in the controller, or RemoveCfgProperty gets
		// null.
		ConfigSceneCrl.Ins.RemoveCfgProperty(selectedObjID, interactingCfgType);
		Refresh();
		ConfigSceneCrl.Ins.Export();
	}

	public void OnClickUpdate() {
		// Validate must come before Refresh, because Refresh replaces this container.
		nodeContainer.Validate();
		Refresh();
		ConfigSceneCrl.Ins.Export();
	}

	public void OnClickAdd() {
		nodeContainer.Validate();
		// An item made by CreateConfigItem is registered with the controller only now, on its
		// first added property.
		interactConfigItem.listProperties.Add(interactConfigProp);
		if(ConfigSceneCrl.Ins.GetConfigItem(interactConfigItem.objID) == null) {
			ConfigSceneCrl.Ins.AddConfigItem(interactConfigItem);
		}
		Refresh();
		ConfigSceneCrl.Ins.Export();
	}

	private void OnClickObjID(ObjID objID) {
		selectedObjID = objID;
		ClearConfigPropItem();
		ClearDetailItem();

		// A new item stays unregistered until OnClickAdd, so simply browsing stores nothing.
		interactConfigItem = ConfigSceneCrl.Ins.GetConfigItem(objID);
		if(interactConfigItem == null) {
			interactConfigItem = ConfigSceneCrl.Ins.CreateConfigItem(objID);
		}

		// One row per ConfigProperty subtype; each click handler captures its own type t.
		List<Type> list = Utils.GetAllChildTypeOf(typeof(ConfigProperty));
		foreach(var t in list) {
			GameObject itemObj = Instantiate(menuItemObj) as GameObject;

			ConfigMenuItem cfgPropItem = itemObj.GetComponent<ConfigMenuItem>();
			Utils.SetParent(cfgPropItem.transform, configPropContainer);
			listConfigPropItems.Add(cfgPropItem);
			ConfigProperty cfgProperty = interactConfigItem.GetConfigProperty(t);
			if(cfgProperty != null) {
				cfgPropItem.SetCheckMark(true);
			}

			cfgPropItem.label.text = t.Name;
			// All rows turn white here, and OnClickConfig then grays the selected row.
			cfgPropItem.btn.onClick.AddListener(()=> {
				selectingCfgPropItem = cfgPropItem;
				foreach(var item in listConfigPropItems) {
					item.SetColor(Color.white);
				}

				OnClickConfig(t);
			});
		}
	}

	private void ClearConfigPropItem() {
		foreach(var item in listConfigPropItems) {
			Destroy(item.gameObject);
		}
		listConfigPropItems.Clear();
	}

	private void ClearDetailItem() {
		if(nodeContainer != null) {
			Destroy(nodeContainer.gameObject);
		}
	}

	private void Refresh() {
		// Rebuilds both panels for the current ObjID and property type, so checkmarks and details
		// show the changes.
		OnClickObjID(selectedObjID);
		OnClickConfig(interactingCfgType);
	}

	private void OnClickConfig(Type cfgPropType) {
		if(selectingCfgPropItem != null) {
			selectingCfgPropItem.SetColor(Color.gray);
		}

		interactingCfgType = cfgPropType;
		ClearDetailItem();

		bool isNotExist = false;
		interactConfigProp = interactConfigItem.GetConfigProperty(interactingCfgType);
		// A missing property is shown as a fresh instance, and isNotExist tells the container it
		// is not yet stored.
		if(interactConfigProp == null) {
			isNotExist = true;
			// The fresh instance is not yet added to the item; OnClickAdd does that.
			interactConfigProp = Activator.CreateInstance(cfgPropType) as ConfigProperty;
		} else {
			isNotExist = false;
		}


		CfgNode cfgNode = new CfgNode(cfgPropType, interactConfigProp);
		GameObject nodeObj = Instantiate(resNodeContainer) as GameObject;
		NodeContainer container = nodeObj.GetComponent<NodeContainer>();
		Utils.SetParentRecTransformIntact(container.transform, detailPanel.transform);
		// isNotExist reports whether the shown property is absent from the item.
		container.ContainNode(cfgNode, true, isNotExist);

		// Kept so Update, Add and ClearDetailItem can reach the current container.
		nodeContainer = container;
	}
}
