/*
 * Keeps one ConfigItem per ObjID in memory and persists the whole list as JSON in PlayerPrefs
 * under Const.KEY_CONFIG. Start loads that list, and Export writes it back. The view calls Export
 * after every edit. The static Ins, set in Awake, is how other scripts reach it. SaveToClound and
 * LoadFromClound move the same JSON text out and in. LoadFromClound replaces the list and persists
 * it at once.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CydaFen;

public class ConfigSceneCrl : MonoBehaviour {
	public static ConfigSceneCrl Ins;
	public List<ConfigItem> listConfigItems;
	public List<ObjID> listObjID;

	//======

	void Awake() {
		Ins = GetComponent<ConfigSceneCrl>();
	}

	void Start() {
		listObjID = new List<ObjID>((ObjID[])Enum.GetValues(typeof(ObjID)));

		string jsonStr = PlayerPrefs.GetString(Const.KEY_CONFIG, string.Empty);
		Debug.Log("load json : " + jsonStr);
		// The empty default means nothing is stored yet, so editing starts from an empty list.
		if(jsonStr != string.Empty) {
			listConfigItems = JsonConvert.DeserializeObject<List<ConfigItem>>(jsonStr, GlobalController.jsonSettings);
		} else {
			listConfigItems = new List<ConfigItem>();
		}
	}

	public void RemoveCfgProperty(ObjID objID, Type cfgType) {
		// GetConfigItem returns null when objID has no item, so the objID must already be in the
		// list.
		var item = GetConfigItem(objID);
		item.RemoveCfgProperty(cfgType);
	}

	public ConfigItem GetConfigItem(ObjID objID) {
		// Linear search that returns the first match, or null.
		foreach(var item in listConfigItems) {
			if(item.objID == objID) {
				return item;
			}
		}
		return null;
	}

	internal void AddConfigItem(ConfigItem cfgItem) {
		listConfigItems.Add(cfgItem);
	}

	internal ConfigItem CreateConfigItem(ObjID objID) {
		// The new item is not added to the list; a caller must pass it to AddConfigItem.
		return new ConfigItem(objID);
	}

	public ConfigItem CpyConfigItem(ConfigItem originalCfgItem) {
		// A JSON round trip builds new objects, so later edits to the copy leave the original
		// untouched.
		string jsonStr = JsonConvert.SerializeObject(originalCfgItem, GlobalController.jsonSettings);
		return JsonConvert.DeserializeObject<ConfigItem>(jsonStr, GlobalController.jsonSettings);
	}

	public void Export() {
		string jsonStr = JsonConvert.SerializeObject(listConfigItems, GlobalController.jsonSettings);
		Debug.Log("jsonStr : " + jsonStr);
		PlayerPrefs.SetString(Const.KEY_CONFIG, jsonStr);
	}

	public string SaveToClound() {
		// Returns the last exported text, not unsaved in-memory changes.
		return PlayerPrefs.GetString(Const.KEY_CONFIG);
	}

    internal void LoadFromClound(string jsonStr) {
		listConfigItems = JsonConvert.DeserializeObject<List<ConfigItem>>(jsonStr, GlobalController.jsonSettings);
		Export();
    }
}
