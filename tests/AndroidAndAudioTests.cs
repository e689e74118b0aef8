/*
 * Checks two bridges: Java-side callbacks sent through the static MeetingRtcEngine.Listener must
 * reach RtcEngineEventHandler events once RtcEngineJavaAdapter registers the handler, and
 * AudioClipWrapper must hand out clip samples only as engine frames play. Clip builds a ten-frame
 * stereo clip whose samples are easy to check. FramesUntilRead plays frames until Read fills a
 * buffer, giving up after 100.
 */
using System.Collections.Generic;
using com.nd.meetingengine;
using RenbeVik;
using UnityEngine;
using Xunit;

public class AndroidAndAudioTests
{
    [Fact]
    public void JavaCallbacksReachTheHandlerEvents()
    {
        var handler = new RtcEngineEventHandler();
        var seen = new List<string>();
        handler.eventMsgReceived += msg => seen.Add("msg " + msg);
        // The state is read inside the event, so the expected "cast 1 1" shows the handler already
        // stores the new state when it raises the event.
        handler.eventRemoteScreenCastStateChanged += state => seen.Add($"cast {state} {handler.GetRemoteScreenCastState()}");
        handler.eventAudioVolumeIndication += (uid, active, volume) => seen.Add($"volume {uid} {active} {volume}");
        var adapter = new RtcEngineJavaAdapter();
        adapter.SetRtcEventListener(handler);

        MeetingRtcEngine.Listener.Invoke("onReceivedMsg", new object[] { "hello" });
        MeetingRtcEngine.Listener.Invoke("onRemoteScreenCastStateChanged", new object[] { "7", 1 });
        MeetingRtcEngine.Listener.Invoke("onAudioVolumeIndication", new object[] { "7", true, 60 });
        Assert.Equal(new[] { "msg hello", "cast 1 1", "volume 7 True 60" }, seen);

        // Passing null must unregister the handler by clearing the static listener.
        adapter.SetRtcEventListener(null);
        Assert.Null(MeetingRtcEngine.Listener);
    }

    private static AudioClipWrapper Clip(bool loop)
    {
        // 100 Hz, 2 channels, 10 sample frames: frame i holds (i, -i).
        var clip = AudioClip.Create("tone", 10, 2, 100, false);
        var data = new float[20];
        for (int i = 0; i < 10; i++)
        {
            data[2 * i] = i;
            data[2 * i + 1] = -i;
        }
        clip.SetData(data, 0);
        return new AudioClipWrapper(clip) { Loop = loop };
    }

    /// <summary>Plays frames until Read hands out a buffer, and counts them.</summary>
    private static int FramesUntilRead(AudioClipWrapper reader, float[] buffer)
    {
        int frames = 0;
        // Returns exactly 100 when Read never succeeds, which the end-of-clip test relies on.
        while (!reader.Read(buffer) && frames < 100)
        {
            EngineLoop.PlayFrame();
            frames++;
        }
        return frames;
    }

    [Fact]
    public void AudioClipIsReadAtPlaybackPaceAndStopsAtTheEnd()
    {
        var reader = Clip(false);
        // Ten floats hold five stereo sample frames.
        var buffer = new float[10];
        // No frame has played yet, so Read has nothing to give.
        Assert.False(reader.Read(buffer));
        // 5 sample frames last 50 ms at 100 Hz; a frame plays 20 ms.
        Assert.InRange(FramesUntilRead(reader, buffer), 3, 4);
        Assert.Equal(new float[] { 0, 0, 1, -1, 2, -2, 3, -3, 4, -4 }, buffer);
        FramesUntilRead(reader, buffer);
        // The second read holds frames 5 to 9, so index 8 is the left channel of frame 9.
        Assert.Equal(9, buffer[8]);
        // A non-looping clip is used up after ten frames, so Read never succeeds again.
        Assert.Equal(100, FramesUntilRead(reader, buffer));
    }

    [Fact]
    public void LoopingAudioClipStartsOver()
    {
        var reader = Clip(true);
        var buffer = new float[10];
        FramesUntilRead(reader, buffer);
        FramesUntilRead(reader, buffer);
        // Two reads consumed all ten frames; a third succeeds only because the clip wraps to its
        // start.
        Assert.True(FramesUntilRead(reader, buffer) < 100);
        Assert.Equal(new float[] { 0, 0, 1, -1, 2, -2, 3, -3, 4, -4 }, buffer);
    }
}
