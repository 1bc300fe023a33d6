/*
 * Translates text through a table keyed by each entry's English string. Start loads the entries
 * into a dictionary. Get returns the entry's column for the language stored in PlayerSave, and
 * UpdateStr maps text already shown in any language back to its key before translating it again.
 */
using System.Collections.Generic;
using ZCFrame;
using Newtonsoft.Json;
using UnityEngine;

public class Language : MonoBehaviour {
	public static Language Ins;
	public ZC2_Language languageData;
	Dictionary<string, ZC2_LanguageData> dicLanguage = new Dictionary<string, ZC2_LanguageData>();
	void Awake()
	{
		Ins = GetComponent<Language>();
	}

	void Start()
	{
		// Entries with an empty English column are skipped. On a duplicate English key the first
		// entry stays and the later one is only logged.
		foreach (ZC2_LanguageData lanDat in languageData.dataArray)
		{
			if (lanDat.English == string.Empty)
				continue;
			if (dicLanguage.ContainsKey(lanDat.English))
				Debug.LogError("bi trung key : " + lanDat.English);
			else
				dicLanguage.Add(lanDat.English, lanDat);
		}
	}
	/// <summary>
	/// Scans every entry for one where any language column equals text, so a string shown in one
	/// language can be re-rendered in the current one. If none matches, text comes back unchanged.
	/// </summary>
	public string UpdateStr(string text)
	{
		string key = string.Empty;
		foreach (KeyValuePair<string, ZC2_LanguageData> pair in dicLanguage)
		{
			var lanDat = pair.Value;
			if (IsLanDataContain(lanDat, text))
			{
				key = pair.Key;
				break;
			}
		}
		if (key == string.Empty)
		{
			return text;
		}
		return Get(key);
	}
	bool IsLanDataContain(ZC2_LanguageData lanDat,string txt)
	{
		return lanDat.English == txt || lanDat.Vietnamese == txt || lanDat.Thailand == txt || lanDat.Chinese == txt || lanDat.Korean == txt || lanDat.Spanish == txt;
	}
	public string Get(string txt)
	{
		// Reads the language from PlayerSave, so its data must be loaded first. An unknown key, or
		// a language none of the six branches handle, returns txt as is.
		CydaFen.LanguageID langID = PlayerSave.Ins.GetLanguageID();
		ZC2_LanguageData lanDat = null;
		if (dicLanguage.TryGetValue(txt, out lanDat))
		{
			if (langID == CydaFen.LanguageID.Vietnamese)
				return lanDat.Vietnamese;
			if (langID == CydaFen.LanguageID.Thailand)
				return lanDat.Thailand;
			if (langID == CydaFen.LanguageID.Chinese)
				return lanDat.Chinese;
			if (langID == CydaFen.LanguageID.English)
				return lanDat.English;
			if (langID == CydaFen.LanguageID.Korean)
				return lanDat.Korean;
			if (langID == CydaFen.LanguageID.Spanish)
				return lanDat.Spanish;
		}
		return txt;
	}

	public string GetFormat(string formatStr,params string[] str)
	{
		return string.Format(Get(formatStr),str);
	}

	public string GetFormatTranslate(string formatStr, params string[] str)
	{
		string[] strT = new string[str.Length];
		for (int a = 0; a < strT.Length; a++)
			strT[a] = Ins.Get(str[a]);
		return string.Format(Get(formatStr), strT);
	}
}
