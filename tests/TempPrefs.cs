using System.IO;

/// <summary>A new PlayerPrefs file, so a test's start is a player's first start.</summary>
static class TempPrefs
{
    public static string New()
    {
        return Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName() + ".json");
    }
}
