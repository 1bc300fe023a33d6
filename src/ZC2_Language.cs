using Newtonsoft.Json;
using UnityEngine;

namespace ZCFrame
{
    /// <summary>
    /// The language sheet asset held by Language.languageData. Its rows ship as Data/ZC2_Language.json
    /// (a JSON array of rows, one property per column).
    /// </summary>
    public class ZC2_Language : ScriptableObject
    {
        public ZC2_LanguageData[] dataArray;

        public static ZC2_Language FromJson(string json)
        {
            ZC2_Language table = ScriptableObject.CreateInstance<ZC2_Language>();
            table.dataArray = JsonConvert.DeserializeObject<ZC2_LanguageData[]>(json);
            return table;
        }
    }
}
