using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MeetingSystem;
using UnityEngine;
using Xunit;
using Engine = RenbeVik.RenbeVik;

// The Unity stand-in and the native stand-ins are global state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The host's part, as a game plays it.</summary>
internal static class Host
{
    /// <summary>Plays frames and pumps the engine's messages until done, for 10 s at most.</summary>
    public static void PlayUntil(Func<bool> done, IMeetingEngine engine = null)
    {
        var watch = Stopwatch.StartNew();
        while (!done() && watch.Elapsed < TimeSpan.FromSeconds(10))
        {
            EngineLoop.PlayFrame();
            engine?.OnUpdateReciveMessageAciton?.Invoke();
            Thread.Sleep(5);
        }
        Assert.True(done(), "timed out");
    }
}

/// <summary>Starts the gateway stand-in on a free loopback port, with MEETING_GATEWAY pointing at it.</summary>
public abstract class GatewayTest : IDisposable
{
    private readonly Gateway gateway;

    protected GatewayTest()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        gateway = new Gateway(port);
        gateway.Start();
        Environment.SetEnvironmentVariable("MEETING_GATEWAY", "http://127.0.0.1:" + port);
    }

    protected static Engine LoggedIn()
    {
        var engine = new Engine();
        bool? success = null;
        engine.Init(false, (ok, uid) => success = ok);
        Host.PlayUntil(() => success != null);
        Assert.True(success);
        return engine;
    }

    protected static string Create(Engine engine, string name)
    {
        string id = null;
        engine.CreateMeeting("room", name, callBack: (ok, conferenceId) => id = conferenceId);
        Host.PlayUntil(() => id != null);
        return id;
    }

    protected static bool Join(Engine engine, string id, string nickName)
    {
        bool? success = null;
        engine.JoinMeeting(id, nickName, null, ok => success = ok);
        Host.PlayUntil(() => success != null);
        return success.Value;
    }

    public virtual void Dispose()
    {
        gateway.Stop();
        Environment.SetEnvironmentVariable("MEETING_GATEWAY", null);
    }
}
