// Console entry: starts the game through the host, then feeds it typed commands from a script file or stdin.
using System;
using System.IO;

/// <summary>
/// Reads the command line (--offline, --scene NAME, --away SECONDS; any other argument is a script
/// path) and starts Host with a PlayerPrefs file. It then echoes and runs each command until input
/// ends or Host.Quit is set.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        bool offline = false;
        string script = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--offline") offline = true;
            else if (args[i] == "--scene" && i + 1 < args.Length) Host.FirstScene = args[++i];
            else if (args[i] == "--away" && i + 1 < args.Length) Host.Away = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture);
            else script = args[i];
        }
        string prefs = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_PATH");
        // Uses playerprefs.json unless UNITY_PLAYERPREFS_PATH names another file.
        if (string.IsNullOrEmpty(prefs)) prefs = "playerprefs.json";
        Host.Offline = offline;
        Host.Start(prefs);
        Console.Write(Host.StartOutput);

        TextReader input = script != null ? new StreamReader(script) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Console.Write(Host.Run(line));
            if (Host.Quit) break;
        }
        // If input ends without a quit, one is still sent, so Host always runs its quit step.
        if (!Host.Quit)
            Console.Write(Host.Run("quit"));
        return 0;
    }
}
