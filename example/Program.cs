// The start: does the host's part (plays frames, pumps the meeting's messages as a game does),
// creates the real classes and drives every job with the input from its command line.
// Usage: Example.exe ROOM NICK MESSAGE, with MEETING_GATEWAY pointing at the gateway.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using MeetingSystem;
using RenbeVik;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Shared with PlayUntil, which invokes its message action on each pass, so Main must set it
    /// before the first wait.
    /// </summary>
    private static IMeetingEngine engine;

    /// <summary>Plays frames and pumps the meeting's messages until done, for 10 s at most.</summary>
    private static void PlayUntil(string what, Func<bool> done)
    {
        // done is checked before each pass, so a condition that is already true returns at once.
        // Otherwise each pass plays one frame, which steps any pending coroutine such as a web
        // request, then pumps the engine and sleeps 5 ms.
        var watch = Stopwatch.StartNew();
        while (!done())
        {
            // The limit is in real time, not frames; with a 5 ms sleep per pass it allows at most
            // 2000 passes.
            if (watch.Elapsed > TimeSpan.FromSeconds(10))
                throw new TimeoutException("no answer: " + what);
            EngineLoop.PlayFrame();
            engine.OnUpdateReciveMessageAciton?.Invoke();
            PelneNixEngine.UpdateData();
            Thread.Sleep(5);
        }
    }

    private static int Main(string[] args)
    {
        // Exit codes: 2 for wrong usage, 1 when login or join answers false, 0 after every step.
        if (args.Length != 3)
        {
            Console.WriteLine("usage: Example.exe ROOM NICK MESSAGE");
            return 2;
        }
        string room = args[0], nick = args[1], message = args[2];
        engine = new RenbeVik.RenbeVik();

        // Nullable, so null means no answer yet. PlayUntil waits for any answer, then a false one
        // ends the run.
        bool? loggedIn = null;
        engine.Init(false, (ok, uid) => { loggedIn = ok; Console.WriteLine($"login: {ok}, uid {uid}"); });
        PlayUntil("login", () => loggedIn != null);
        if (loggedIn == false)
            return 1;

        string conferenceId = null;
        engine.OnCreatedRoomEvent += () => Console.WriteLine("event: room created");
        // A null id becomes an empty string, so the wait below ends even when create gives no id;
        // that value then goes to JoinMeeting.
        engine.CreateMeeting("room", room, callBack: (ok, id) => { conferenceId = id ?? ""; Console.WriteLine($"create '{room}': {ok}, conference {id}"); });
        PlayUntil("create", () => conferenceId != null);

        bool? joined = null;
        engine.OnJoinedRoomEvent += name => Console.WriteLine($"event: joined room '{name}'");
        engine.JoinMeeting(conferenceId, nick, null, ok => { joined = ok; Console.WriteLine($"join as '{nick}': {ok}"); });
        PlayUntil("join", () => joined != null);
        if (joined == false)
            return 1;

        int lists = 0;
        // Print builds a callback that prints a labelled list and counts the reply. The three
        // requests below may answer in any order, so the wait is on the count reaching 3.
        Action<List<UserJoinConferenceInfo>> Print(string what) => list => { lists++; Console.WriteLine(what + string.Join(", ", list.Select(c => $"{c.conference_id} '{c.name}'"))); };
        engine.GetUserconferences(Print("my conferences: "));
        engine.GetUserAppointConferences(Print("appointed conferences: "));
        engine.GetOnLineConferenceMemberListById(conferenceId, list => { lists++; Console.WriteLine("members: " + string.Join(", ", list.Select(m => $"'{m.NickName}' ({m.Ext ?? "no tag"})"))); });
        PlayUntil("lists", () => lists == 3);

        string received = null;
        // These delegate properties are set with =, which replaces any earlier handler. Each is
        // set before its request so that an answer pumped on the next pass is not missed.
        engine.OnReceiveMsgEvent = msg => received = msg;
        engine.SendRequest(message);
        PlayUntil("message", () => received != null);
        Console.WriteLine($"sent '{message}', received '{received}'");

        string indication = null;
        engine.OnAudioVolumeIndicationEvent = (uid, active, volume) => indication = $"{uid} active {active}, volume {volume}";
        IVoiceEngine voice = new TaldaLorEngine();
        voice.EnableRecorder = true;
        voice.EnableVideo = true;
        PlayUntil("volume", () => indication != null);
        Console.WriteLine($"microphone {voice.EnableRecorder}, camera {voice.EnableVideo}; volume indication: {indication}");

        int lastState = -1, frames = 0;
        // lastState starts at -1, so the wait for 0 below cannot end before a state arrives. The
        // handler also prints the engine's current cast state beside the reported one.
        engine.OnRemoteScreenCastStateChanged = state => { lastState = state; Console.WriteLine($"cast state {state} (GetRemoteScreenCastState {engine.GetRemoteScreenCastState()})"); };
        // frames++ == 0 prints only the first frame but still counts every one.
        engine.OnRenderVideoFrame = (width, height, data) => { if (frames++ == 0) Console.WriteLine($"frame {width}x{height}: {data.Length} bytes"); };
        Console.WriteLine("monitors: " + engine.GetSystemMonitors());
        // Display 0, region from 0,0 at 640x360, 15 frames a second, bitrate 1000, no mouse
        // cursor, as the interface's parameter names give them.
        engine.StartScreenCaptureByDisplayId(0, 0, 0, 640, 360, 15, 1000, false);
        PlayUntil("frames", () => frames >= 5);
        engine.StopScreenCapture();
        PlayUntil("stop sharing", () => lastState == 0);
        Console.WriteLine($"shared display 0 for {frames} frames");

        engine.OnLeaveRoomEvent += () => Console.WriteLine("event: left room");
        engine.LeaveMeeting();
        engine.UnLoad();

        int avatarData = 0;
        // PelneNixEngine is used statically, apart from the meeting engine; PlayUntil has called
        // its UpdateData on every pass, including all the waits above.
        PelneNixEngine.Init();
        PelneNixEngine.AvatarDataAction += data => { if (avatarData++ < 3) Console.WriteLine("avatar data: " + data); };
        PelneNixEngine.Enable = true;
        PlayUntil("avatar data", () => avatarData >= 3);
        PelneNixEngine.Enable = false;
        Console.WriteLine($"avatar camera {PelneNixEngine.Enable} after {avatarData} data");
        PelneNixEngine.SendCloseMsg();
        PelneNixEngine.Close();
        return 0;
    }
}
