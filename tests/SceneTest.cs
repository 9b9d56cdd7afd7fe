using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene and the game's static state cleared.</summary>
public abstract class SceneTest : IDisposable
{
    HttpListener server;

    protected SceneTest()
    {
        EngineHost.Reset();
        ScoreHUD.score = 0;
        GlobalData.weaponVal = 0;
        LeaderboardCom.CAN_ENTER = LeaderboardCom.IS_SUBMIT_SUCCESS = false;
        Environment.SetEnvironmentVariable(LeanLoader.ServerSetting, null);
    }

    public void Dispose()
    {
        EngineHost.Reset();
        if (server != null) server.Close();
    }

    protected static GameObject Obj(string name, GameObject parent = null, float x = 0) { return Level.Obj(name, parent, x); }

    protected static string Captured(Action action)
    {
        StringWriter writer = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(writer);
        try { action(); }
        finally { Console.SetOut(old); }
        return writer.ToString();
    }

    /// <summary>Starts the game server stand-in on a free local port and points the game's URLs at it.</summary>
    protected void StartServer(string salt = "SALT_PLACEHOLDER")
    {
        int port = FreePort();
        server = GameServer.Start(port, Path.Combine(AppContext.BaseDirectory, "data"), salt);
        PointServerAt(port);
    }

    /// <summary>A local port nothing listens on.</summary>
    protected static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    protected static void PointServerAt(int port)
    {
        Environment.SetEnvironmentVariable(LeanLoader.ServerSetting, "http://localhost:" + port + "/");
    }
}
