using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.unity3d.player;
using GameServer;
using Start;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One device running the game through the start's shell, against the server stand-in on this machine (or, offline,
/// against a closed local port). Devices are played one after the other; each keeps its own saved state.
/// </summary>
public sealed class Game : IDisposable
{
    public static Server Server;
    public readonly string SaveDir;
    public string Screen;

    public Game(string device = "device-a", bool online = true, string saveDir = null)
    {
        if (online && Server == null)
        {
            Server = new Server(0);
            Server.Start();
        }
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", online ? "http://127.0.0.1:" + Server.Port + "/" : "http://127.0.0.1:9/");
        if (saveDir == null)
            UnityPlayer.currentActivity = new com.unity3d.player.Activity();
        SaveDir = saveDir ?? Directory.CreateTempSubdirectory("game-").FullName;
        // a new process: the mail store is loaded again from this device's files
        typeof(MailDataClass).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        Engine.DeviceId = device;
        Screen = Shell.Boot(SaveDir);
    }

    /// <summary>Logs in (as a guest unless told otherwise) and closes the day's lucky draw and sign-in: the main screen.</summary>
    public Game ToMainScreen(string login = "press LoginUI.OnTouristBtClick")
    {
        if (Screen.Contains("[LoginUI]"))
            Do(login);
        if (Screen.Contains("[LucydrawUI]"))
            Do("press LucydrawUI.EnterGame");
        if (Screen.Contains("[SigninUI]"))
            Do("press SigninUI.signinclose");
        Assert.Contains("[MainUI]", Screen);
        return this;
    }

    /// <summary>Starts a device and keeps the screens of every frame until the login screen (at most 1000 frames).</summary>
    public static List<string> Watch(string saveDir)
    {
        Shell.Start(saveDir);
        List<string> seen = new List<string>();
        for (int i = 0; i < 1000 && !Shell.Screens().Contains("[LoginUI]"); i++)
        {
            Engine.Step();
            seen.Add(Shell.Screens());
        }
        Assert.Empty(Engine.Exceptions);
        return seen;
    }

    public static com.unity3d.player.Activity Phone { get { return (com.unity3d.player.Activity)UnityPlayer.currentActivity; } }

    public string Do(string line)
    {
        Screen = Shell.Execute(line);
        return Screen;
    }

    /// <summary>The next start of the same device, with what it saved.</summary>
    public Game Restart(bool online = true)
    {
        return new Game(Engine.DeviceId, online, SaveDir);
    }

    public T Find<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public void Dispose()
    {
        Assert.Empty(Engine.Exceptions.Select(e => e.ToString()));
    }
}
