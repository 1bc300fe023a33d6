namespace ZCFrame
{
    /// <summary>
    /// One row of the language sheet: the same text in each language. English is also the lookup
    /// key (see Language).
    /// </summary>
    [System.Serializable]
    public class ZC2_LanguageData
    {
        public string English { get; set; }
        public string Vietnamese { get; set; }
        public string Thailand { get; set; }
        public string Chinese { get; set; }
        public string Korean { get; set; }
        public string Spanish { get; set; }
    }
}
