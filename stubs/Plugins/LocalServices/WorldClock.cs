// Stand-in for the world's own time, which the internet time server (LocalServices) answers with: it goes
// on from this machine's time at the first start, moves on with the simulated frames (`wait`), and is kept
// in a file beside the PlayerPrefs file (".clock.txt"), so the next start goes on where the last one
// stopped; time spent with the game closed is added at the start (the host's --away).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>Stand-in only (not Unity API).</summary>
    public static class WorldClock
    {
        static string path;
        // The world's time when this start's simulated clock (Time.unscaledTime) was 0.
        static DateTime startUtc = DateTime.UtcNow;

        /// <summary>The world's time now.</summary>
        public static DateTime UtcNow { get { return startUtc.AddSeconds(Time.unscaledTime); } }

        /// <summary>At a start (the simulated clock at 0): goes on from the kept time, or from this machine's
        /// time when none is kept, plus the seconds the game was closed.</summary>
        public static void Start(float awaySeconds)
        {
            path = Path.ChangeExtension(PlayerPrefs.FilePath, ".clock.txt");
            DateTime kept = DateTime.UtcNow;
            if (File.Exists(path))
                kept = DateTime.Parse(File.ReadAllText(path).Trim(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToUniversalTime();
            startUtc = kept.AddSeconds(awaySeconds);
            Keep();
        }

        /// <summary>Writes the world's time now to the file the next start reads.</summary>
        public static void Keep()
        {
            if (path != null)
                File.WriteAllText(path, UtcNow.ToString("o", CultureInfo.InvariantCulture));
        }
    }
}
