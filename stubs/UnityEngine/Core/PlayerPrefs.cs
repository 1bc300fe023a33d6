// Stand-in for UnityEngine.PlayerPrefs (Unity engine): key/value settings kept in a JSON file, written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string s_Path;
        static bool s_Loaded;
        static readonly Dictionary<string, int> s_Ints = new Dictionary<string, int>();
        static readonly Dictionary<string, float> s_Floats = new Dictionary<string, float>();
        static readonly Dictionary<string, string> s_Strings = new Dictionary<string, string>();

        // Stand-in only: the JSON file. Default: env var UNITY_PLAYERPREFS_PATH, else playerprefs.json in the current directory.
        public static string FilePath
        {
            get
            {
                if (!string.IsNullOrEmpty(s_Path))
                    return s_Path;
                string env = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_PATH");
                return string.IsNullOrEmpty(env) ? "playerprefs.json" : env;
            }
            set
            {
                s_Path = value;
                s_Loaded = false;
            }
        }

        static void EnsureLoaded()
        {
            if (s_Loaded)
                return;
            s_Loaded = true;
            s_Ints.Clear();
            s_Floats.Clear();
            s_Strings.Clear();
            string path = FilePath;
            if (!File.Exists(path))
                return;
            // A file that fails to parse is only logged. Keys read before the failure stay in
            // memory, and the next Set or DeleteAll overwrites the file with just those keys.
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    JsonElement root = doc.RootElement;
                    JsonElement section;
                    if (root.TryGetProperty("int", out section))
                        foreach (JsonProperty p in section.EnumerateObject())
                            s_Ints[p.Name] = p.Value.GetInt32();
                    if (root.TryGetProperty("float", out section))
                        foreach (JsonProperty p in section.EnumerateObject())
                            s_Floats[p.Name] = p.Value.GetSingle();
                    if (root.TryGetProperty("string", out section))
                        foreach (JsonProperty p in section.EnumerateObject())
                            s_Strings[p.Name] = p.Value.GetString();
                }
            }
            catch (Exception e)
            {
                Debug.LogError("PlayerPrefs: cannot read " + path + ": " + e.Message);
            }
        }

        static void Write()
        {
            string path = FilePath;
            MemoryStream ms = new MemoryStream();
            using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                w.WriteStartObject("int");
                foreach (KeyValuePair<string, int> p in s_Ints)
                    w.WriteNumber(p.Key, p.Value);
                w.WriteEndObject();
                w.WriteStartObject("float");
                foreach (KeyValuePair<string, float> p in s_Floats)
                    w.WriteNumber(p.Key, p.Value);
                w.WriteEndObject();
                w.WriteStartObject("string");
                foreach (KeyValuePair<string, string> p in s_Strings)
                    w.WriteString(p.Key, p.Value);
                w.WriteEndObject();
                w.WriteEndObject();
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            string tmp = path + ".tmp";
            File.WriteAllBytes(tmp, ms.ToArray());
            File.Move(tmp, path, true);
        }

        static void RemoveKey(string key)
        {
            s_Ints.Remove(key);
            s_Floats.Remove(key);
            s_Strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            EnsureLoaded();
            RemoveKey(key);
            s_Ints[key] = value;
            Write();
        }

        public static void SetFloat(string key, float value)
        {
            EnsureLoaded();
            RemoveKey(key);
            s_Floats[key] = value;
            Write();
        }

        public static void SetString(string key, string value)
        {
            EnsureLoaded();
            RemoveKey(key);
            s_Strings[key] = value ?? "";
            Write();
        }

        /// <summary>
        /// Unity also has GetInt(key), which defaults to 0, plus GetFloat, HasKey, DeleteKey and
        /// Save. This stub has none of them, so values stored with SetFloat have no getter here.
        /// </summary>
        public static int GetInt(string key, int defaultValue)
        {
            EnsureLoaded();
            int v;
            return s_Ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            EnsureLoaded();
            string v;
            return s_Strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void DeleteAll()
        {
            EnsureLoaded();
            s_Ints.Clear();
            s_Floats.Clear();
            s_Strings.Clear();
            Write();
        }
    }
}
