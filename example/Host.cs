// Host: what Unity would do for this code. Registers the data, art, prefabs and scene builders, loads
// scene "StartUp" as the player's start, runs the frame loop and turns typed commands into input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>Start without internet reachability (GetInternetTime then shows its retry dialog).</summary>
    public static bool Offline;
    /// <summary>Seconds the world's clock moves on at the start, as if the game had been closed that long.</summary>
    public static float Away;
    /// <summary>Set when the game asked to quit or the `quit` command ran.</summary>
    public static bool Quit { get { return quit || EngineLoop.QuitRequested; } }
    /// <summary>What the Debug log wrote during Start.</summary>
    public static string StartOutput = string.Empty;
    /// <summary>Upper bound of simulated seconds Start runs while waiting for the boot to settle.</summary>
    public static float BootTimeout = 120f;
    /// <summary>The scene the start loads: "StartUp" as a player starts, or another as the editor's play button would.</summary>
    public static string FirstScene = CydaFen.Const.SCENENAME_BOOTSTRAP;
    /// <summary>When set, each start seeds UnityEngine.Random with it, so the land's random layout repeats (tests).</summary>
    public static int? Seed;

    static bool quit;
    static StringWriter log = new StringWriter();

    /// <summary>Everything the Debug log wrote since the last call.</summary>
    public static string TakeLog()
    {
        string s = log.ToString();
        log.GetStringBuilder().Clear();
        return s;
    }

    public static void Start(string prefsPath)
    {
        EngineLoop.Reset();
        ResetGameStatics();
        Commands.Reset();
        if (Seed.HasValue) UnityEngine.Random.InitState(Seed.Value);
        quit = false;
        log = new StringWriter();
        UnityEngine.Debug.Out = log;
        PlayerPrefs.FilePath = Path.GetFullPath(prefsPath);
        Application.internetReachability = Offline ? NetworkReachability.NotReachable
                                                   : NetworkReachability.ReachableViaLocalAreaNetwork;
        WorldClock.Start(Away);
        LocalServices.Start();
        AudioSource.PlayStarted -= LogSound;
        AudioSource.PlayStarted += LogSound;
        Wire.NameLayers();

        Data.Register();
        Art.Register();
        Dialogs.Register();
        UIPrefabs.Register();
        Managers.Register();
        LandObjects.Register();
        Characters.Register();

        SceneManager.Register(CydaFen.Const.SCENENAME_BOOTSTRAP, StartUpScene.Build);
        SceneManager.Register(CydaFen.Const.SCENENAME_LOADING, LoadingScene.Build);
        SceneManager.Register(CydaFen.Const.SCENENAME_PLAYERHOME, PlayerHomeScene.Build);
        SceneManager.Register(CydaFen.Const.SCENENAME_WORLDMAP, WorldMapScene.Build);
        SceneManager.Register(CydaFen.Const.SCENENAME_CONFIG, ConfigScene.Build);
        MapScene.Register();

        SceneManager.LoadScene(FirstScene);
        RunUntilIdle(BootTimeout);
        StartOutput = TakeLog();
        WorldClock.Keep();
    }

    /// <summary>Runs frames until the boot has settled: a play scene (not StartUp/Loading) has been the
    /// active one for two simulated seconds, or (offline) a dialog waits in StartUp. While in StartUp and
    /// Loading each frame also yields a millisecond of real time, so the real HTTP time request can come back.</summary>
    public static void RunUntilIdle(float timeout)
    {
        float start = Time.unscaledTime;
        string lastScene = null;
        float sceneSince = start;
        while (!Quit && Time.unscaledTime - start < timeout)
        {
            EngineLoop.Frame();
            string scene = SceneManager.GetActiveScene().name;
            if (scene != lastScene)
            {
                lastScene = scene;
                sceneSince = Time.unscaledTime;
            }
            bool booting = scene == CydaFen.Const.SCENENAME_BOOTSTRAP || scene == CydaFen.Const.SCENENAME_LOADING;
            if (booting)
            {
                if (Offline && Time.unscaledTime - sceneSince > 3f)
                    break;
                Thread.Sleep(1);
            }
            else if (Time.unscaledTime - sceneSince > 2f)
                break;
        }
    }

    /// <summary>Runs one typed command; returns its output followed by what the Debug log wrote meanwhile.</summary>
    public static string Run(string commandLine)
    {
        string output;
        try
        {
            output = Commands.Execute(commandLine);
        }
        catch (Exception e)
        {
            output = "error: " + e.Message + "\n";
        }
        // The world's clock moved on with the command's frames: kept for the next start.
        WorldClock.Keep();
        if (output.Length > 0 && !output.EndsWith("\n"))
            output += "\n";
        return output + TakeLog();
    }

    /// <summary>Nothing is heard: each clip a source starts is written to the log ("sound music: bg", "muted" when so).</summary>
    static void LogSound(AudioSource source, AudioClip clip)
    {
        UnityEngine.Debug.Log("sound " + source.gameObject.name + ": " + clip.name + (source.mute ? " (muted)" : string.Empty));
    }

    internal static void RequestQuit()
    {
        quit = true;
    }

    /// <summary>Static state of the game that outlives a scene but not a host restart in the same process
    /// (tests start the host more than once): BootStrap's boot flag and the cached Crl&lt;T&gt; views.</summary>
    static void ResetGameStatics()
    {
        FieldInfo boot = typeof(BootStrap).GetField("isBootUp", BindingFlags.Static | BindingFlags.NonPublic);
        if (boot != null) boot.SetValue(null, false);
        foreach (Type t in typeof(BootStrap).Assembly.GetTypes())
        {
            if (!typeof(Component).IsAssignableFrom(t) || t.ContainsGenericParameters) continue;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && !f.IsInitOnly && !f.IsLiteral)
                    f.SetValue(null, null);
        }
        foreach (Type vt in typeof(BootStrap).Assembly.GetTypes())
        {
            if (vt.ContainsGenericParameters || vt.BaseType == null || !vt.BaseType.IsGenericType
                || vt.BaseType.GetGenericTypeDefinition() != typeof(Crl<>)) continue;
            FieldInfo ins = vt.BaseType.GetField("ins", BindingFlags.Static | BindingFlags.NonPublic);
            if (ins != null) ins.SetValue(null, null);
        }
    }
}
