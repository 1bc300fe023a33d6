/*
 * Turns object, variant, path and effect IDs into resource paths and display names by joining enum
 * names. Sprite getters load through ResLoader, and names go through Language.Get, which falls
 * back to the key itself when no translation exists.
 */
using UnityEngine;
using UnityEngine.UI;
using ZCFrame;

public class Mapping : AutoGenManagers<Mapping> {
	public Sprite GetSmallSizeSpriteFrom(CydaFen.ObjID id, CydaFen.BuildVarID buildVarID =  CydaFen.BuildVarID.None)
	{
		string varText = string.Empty;
		// None and Original add no suffix. Any other variant appends "_" plus its name, so PineLog
		// with a variant named V loads "SmallSprite/PineLog_V".
		if (buildVarID != CydaFen.BuildVarID.None && buildVarID != CydaFen.BuildVarID.Original)
		{
			varText = "_" + buildVarID.ToString();
		}
		return ResLoader.Ins.Load<Sprite>("SmallSprite/" + id.ToString() + varText);
	}

	public Sprite GetBluePrintSpriteFrom(CydaFen.ObjID objID)
	{
		return ResLoader.Ins.Load<Sprite>("SmallSprite/" + objID.ToString() + "BP");
	}
	public Sprite GetBigSpriteFrom(CydaFen.ObjID objID)
	{
		return ResLoader.Ins.Load<Sprite>("BigSprite/" + objID.ToString());
	}

    public string GetPrefabResPathFor(CydaFen.ObjID objID, CydaFen.ObjPath objPath,CydaFen.BuildVarID buildVarID =  CydaFen.BuildVarID.None)
	{
		string varText = string.Empty;
		if (buildVarID != CydaFen.BuildVarID.None && buildVarID != CydaFen.BuildVarID.Original)
		{
			varText = "_" + buildVarID.ToString();
		}
		// The path enum's name is the folder, so objPath P with PineLog gives "P/PineLog".
		return objPath.ToString() + "/" + objID.ToString() + varText;
	}

	internal string GetNameOfObjID(CydaFen.ObjID objID, CydaFen.BuildVarID buildVarID =  CydaFen.BuildVarID.None)
	{
		string varText = string.Empty;
		if (buildVarID != CydaFen.BuildVarID.None && buildVarID != CydaFen.BuildVarID.Original)
		{
			varText = "_" + buildVarID.ToString();
		}
		// Three IDs use fixed translation keys; every other ID uses its enum name plus the same
		// variant suffix as the key.
		if (objID == CydaFen.ObjID.PlayerHome)
			return Language.Ins.Get("Home");
		if (objID == CydaFen.ObjID.CrashSite)
			return Language.Ins.Get("Crash Site");
		if(objID == CydaFen.ObjID.CountrySide)
			return Language.Ins.Get("Country Side");
		return Language.Ins.Get(objID.ToString() + varText);
    }

	internal string GetSceneNameOfObjID(CydaFen.ObjID mapToEnter)
	{
		return mapToEnter.ToString();
	}

	public string GetFxResPath(CydaFen.FxID fxID, out string resGroup)
	{
		switch (fxID)
		{
			case CydaFen.FxID.BarkDust:
				resGroup = CydaFen.ResGroupID.InGame.ToString();
				return "Fx/" + CydaFen.FxID.BarkDust.ToString();
			case CydaFen.FxID.RockDust:
				resGroup = CydaFen.ResGroupID.InGame.ToString();
				return "Fx/" + CydaFen.FxID.RockDust.ToString();
			case CydaFen.FxID.Spark:
				resGroup = CydaFen.ResGroupID.InGame.ToString();
				return "Fx/" + CydaFen.FxID.Spark.ToString();
		}
		// Any other effect gets an empty group and the RockDust path.
		resGroup = string.Empty;
		return "Fx/RockDust";
	}
}
