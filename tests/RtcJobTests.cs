using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenbeVik;
using Xunit;

public class RtcJobTests : GatewayTest
{
    private readonly RenbeVik.RenbeVik engine;

    public RtcJobTests()
    {
        engine = LoggedIn();
    }

    private void JoinDaily()
    {
        Assert.True(Join(engine, Create(engine, "Daily"), "Ann"));
    }

    [Fact]
    public void JoinMeetingJoinsTheChannel()
    {
        string room = null;
        // The event reports the meeting's name, not its id.
        engine.OnJoinedRoomEvent += name => room = name;
        JoinDaily();
        Assert.Equal("Daily", room);
    }

    [Fact]
    public void SentMessagesComeBackInOrder()
    {
        JoinDaily();
        var received = new List<string>();
        // Assignment replaces any earlier handler instead of adding one.
        engine.OnReceiveMsgEvent = received.Add;
        engine.SendRequest("first");
        engine.SendRequest("second");
        Host.PlayUntil(() => received.Count == 2, engine);
        Assert.Equal(new[] { "first", "second" }, received);
    }

    [Fact]
    public void MicrophoneOnIndicatesVolume()
    {
        JoinDaily();
        string indication = null;
        engine.OnAudioVolumeIndicationEvent = (uid, active, volume) => indication = $"{uid} {active} {volume > 0}";
        // The volume indication carries the nick name given at join as its uid.
        new TaldaLorEngine().EnableRecorder = true;
        Host.PlayUntil(() => indication != null, engine);
        Assert.Equal("Ann True True", indication);
    }

    [Fact]
    public void ScreenSharingReportsStateAndFrames()
    {
        JoinDaily();
        var states = new List<string>();
        var frames = new List<byte[]>();
        engine.OnRemoteScreenCastStateChanged = state => states.Add(state + "/" + engine.GetRemoteScreenCastState());
        engine.OnRenderVideoFrame = (width, height, data) => frames.Add(data);
        Assert.True(engine.GetSystemMonitors() > 0);

        engine.StartScreenCaptureByDisplayId(0, 0, 0, 320, 180, 15, 1000, false);
        // Pumped twice before the frame plays: each frame keeps its own bytes.
        engine.OnUpdateReciveMessageAciton();
        engine.OnUpdateReciveMessageAciton();
        Host.PlayUntil(() => frames.Count >= 2, engine);
        // One and a half bytes per pixel: 320 × 180 × 3 / 2 = 86400 bytes.
        Assert.Equal(320 * 180 * 3 / 2, frames[0].Length);
        Assert.NotEqual(frames[0], frames[1]);
        engine.StopScreenCapture();
        Host.PlayUntil(() => states.Count == 2, engine);
        // Sharing reports state 1 and then 0, and GetRemoteScreenCastState already matches each
        // state when its event fires.
        Assert.Equal(new[] { "1/1", "0/0" }, states);
    }

    [Fact]
    public void LeaveMeetingLeavesTheChannel()
    {
        JoinDaily();
        bool left = false;
        engine.OnLeaveRoomEvent += () => left = true;
        engine.LeaveMeeting();
        Assert.True(left);

        var errors = new StringWriter();
        var console = Console.Error;
        Console.SetError(errors);
        try
        {
            // After leaving, enabling the recorder writes an error to Console.Error; the finally
            // restores the console even if this throws.
            new TaldaLorEngine().EnableRecorder = true;
        }
        finally
        {
            Console.SetError(console);
        }
        Assert.Contains("MelteVelPlugin error", errors.ToString());
    }

    [Fact]
    public void CallbackQueueRunsOnUpdateAndKeepsTheNewest250()
    {
        var queued = new MelteVelCallbackObject("queue");
        var ran = new List<int>();
        // 251 callbacks are one more than the queue keeps.
        for (int i = 0; i < 251; i++)
        {
            int number = i;
            queued._CallbackQueue.EnQueue(() => ran.Add(number));
        }
        // Enqueuing alone runs nothing.
        Assert.Empty(ran);
        UnityEngine.EngineLoop.PlayFrame();
        queued.Release();
        // One frame ran every queued callback in order; the oldest (0) was dropped, leaving 1 to
        // 250.
        Assert.Equal(Enumerable.Range(1, 250), ran);
    }

    public override void Dispose()
    {
        // The engine is unloaded before base.Dispose stops the gateway.
        engine.UnLoad();
        base.Dispose();
    }
}
