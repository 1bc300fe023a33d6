/*
 * Reads spawn, container, map-indicator and zombie-wave tables from the assigned data components
 * and turns rows into lists of object IDs or fresh BaseSave objects. Count-valued rows are
 * expanded so each ID appears once per unit. Weighted container rows drive a random draw. String
 * cells in the container table are parsed into ranges and resource lists. The static Ins is set in
 * Awake, so callers can reach it only after that has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class SpawnSettings : MonoBehaviour {
	public static SpawnSettings Ins;
	public MapSpawn mapSpawn;
	public Container container;
	public MapIndicator mapIndicator;
	public ZombieWave zombieWave;

	void Awake(){
		// Single-instance access point; an Awake on another SpawnSettings would replace it.
		Ins = this.GetComponent<SpawnSettings>();
	}

	/// <summary>
	/// Per-map cache of expanded spawn lists, filled on first request and not cleared anywhere
	/// here.
	/// </summary>
	private Dictionary<CydaFen.ObjID, List<CydaFen.ObjID>> dicSpawnInfo = new Dictionary<CydaFen.ObjID, List<CydaFen.ObjID>>();

	/// <summary>
	/// Callers get the cached list instance itself, so altering it changes what later calls for the
	/// same map return.
	/// </summary>
	private List<CydaFen.ObjID> ReadCachedSpawnInfo(CydaFen.ObjID mapID){
		List<CydaFen.ObjID> value;
		if (dicSpawnInfo.TryGetValue(mapID, out value)) {
			return value;
		}

		List<KeyValuePair<CydaFen.ObjID, int>> list = Utils.GetTableValues<CydaFen.ObjID, int>(mapSpawn.dataArray, "ObjID", mapID.ToString(), 0, -1);
		List<CydaFen.ObjID> result = new List<CydaFen.ObjID>();
		// Expands counts into repeats: rows Rock=2 and WoodStick=1 give [Rock, Rock, WoodStick].
		foreach(KeyValuePair<CydaFen.ObjID, int> pair in list){
			for (int i = 0; i < pair.Value; i++) {
				result.Add(pair.Key);
			}
		}
		dicSpawnInfo.Add(mapID, result);
		return result;
	}

	//containerID is key of container.dataArray
	public List<BaseSave> SpawnItem(CydaFen.ObjID containerID){
		// Passed to GetTableValues as the start index for the columns read as weights.
		int idxValueStart = 3;
		List<KeyValuePair<CydaFen.ObjID, int>> list = Utils.GetTableValues<CydaFen.ObjID, int>(container.dataArray, "Key", containerID.ToString(), idxValueStart, -1);
		float total = 0;
		List<CydaFen.ObjID> listKeys = new List<CydaFen.ObjID>();
		List<float> listValuesConvertToFloat = new List<float>();
		foreach(KeyValuePair<CydaFen.ObjID, int> pair in list){
			total += pair.Value;
			listKeys.Add(pair.Key);
			listValuesConvertToFloat.Add(pair.Value);
		}

		string countForSpawn = Utils.GetTableValue<string>("Total", containerID.ToString(), container.dataArray);
		int countSpawn = RandomFromString(countForSpawn);
		List<BaseSave> listOut = new List<BaseSave>();

		// The weights keep the order of listKeys, so the index RandomIdxInSegment returns maps
		// straight back to the object ID at that position.
		List<float> allSegment = Utils.CreateSegmentList(listValuesConvertToFloat);
		// Each pick is independent, so the same ID may appear several times in the result.
		for (int i = 0; i < countSpawn; i++) {
			int idxSegment = Utils.RandomIdxInSegment(allSegment);
			CydaFen.ObjID spawnObjID = listKeys[idxSegment];
			BaseSave bs = GameUtil.Ins.CreateEmptyBS(spawnObjID);
			listOut.Add(bs);
		}
		return listOut;
	}
		
	/// <summary>
	/// Parses a "min_max" cell. Random.Range on ints excludes its upper bound, hence to + 1, so
	/// "2_4" yields 2, 3 or 4.
	/// </summary>
	private int RandomFromString(string rStr){
		string[] arr = rStr.Split('_');
		int from = int.Parse(arr[0]);
		int to = int.Parse(arr[1]);
		return UnityEngine.Random.Range(from, to + 1);
	}

	public List<BaseSave> Spawn(CydaFen.ObjID mapID){
		List<CydaFen.ObjID> listSpawnInfo = ReadCachedSpawnInfo(mapID);
		List<BaseSave> listOut = new List<BaseSave>();

		foreach(CydaFen.ObjID objID in listSpawnInfo){
			BaseSave bs = GameUtil.Ins.CreateEmptyBS(objID);
			listOut.Add(bs);

			TagCfg tg = GameUtil.Ins.GetCfg<TagCfg> (objID);
			// Zombies spawned from the map table are set to Passive before the list is returned.
			if (tg.IsTag(CydaFen.ObjTag.Zombie)) {
				SavePropUtil.Ins.SetZombieAIType (bs, CydaFen.ZombieAIType.Passive);
			}
		}

		return listOut;
	}

	public bool IsContainerRequirePerformLoot(CydaFen.ObjID objID){
		int performLoot = Utils.GetTableValue<int>("PerformLoot", objID.ToString(), container.dataArray);
		return performLoot == 1;
	}


	public List<ResourcePack> GetContainerRequirement(CydaFen.ObjID objID){
		List<ResourcePack> listOut = null;
		string requirement = Utils.GetTableValue<string>("Requirement", objID.ToString(), container.dataArray);
		// The literal "none" means no requirement, and the method then returns null rather than an
		// empty list.
		if (requirement != "none") {
			listOut = new List<ResourcePack>();
			string[] items = requirement.Split(',');
			foreach(string item in items){
				// Each entry is count_ObjID, so "3_Rock,1_WoodStick" gives Rock x3 and WoodStick
				// x1.
				string[] itemCountAndObjID = item.Split('_');
				ResourcePack need = new ResourcePack((CydaFen.ObjID)Enum.Parse(typeof(CydaFen.ObjID), itemCountAndObjID[1]), int.Parse(itemCountAndObjID[0]));
				listOut.Add(need);
			}
		}
		return listOut;
	}
		
	//get a map indication : like baseHealth, zombieSpawnRate, ...
	public int GetMapIndication(CydaFen.ObjID mapID, CydaFen.MapIndication indicationID){
		return Utils.GetTableValue<int>(indicationID.ToString(), mapID.ToString(), mapIndicator.dataArray);
	}

	public List<CydaFen.ObjID> GetListZToSpawn(int level){
		List<CydaFen.ObjID> listOut = new List<CydaFen.ObjID> ();
		// The row key is built from the level, so level 3 reads row "Level_3"; counts expand as in
		// ReadCachedSpawnInfo.
		List<KeyValuePair<CydaFen.ObjID, int>> keyValues =  Utils.GetTableValues<CydaFen.ObjID, int> (zombieWave.dataArray, "ObjID", "Level_" + level, 0, -1);
		foreach(KeyValuePair<CydaFen.ObjID, int> kv in keyValues){
			for (int i = 0; i < kv.Value; i++) {
				listOut.Add (kv.Key);
			}
		}
		return listOut;
	}

	public int GetMaxZombieWaveLv(){
		// Counts the public properties of ZombieWaveData and subtracts one, so 11 properties would
		// give 10.
		return typeof(ZombieWaveData).GetProperties ().Length - 1;
	}
}
