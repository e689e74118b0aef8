/*
 * Implements IRtcEngineEventHandler by raising each RTC callback again as a C# event. It also
 * keeps the latest remote screen-cast state so it can be polled.
 */
using System;
using UnityEngine;


// RTC delegate for receiving RTC callbacks, usually for RTC event callback and error message feedback.
public class RtcEngineEventHandler : IRtcEngineEventHandler
{
    private int m_RemoteScreenCastState;

    public event Action<int> eventRemoteScreenCastStateChanged;   
    public event Action<string> eventMsgReceived;
    public event Action<string, bool, int> eventAudioVolumeIndication;

    public void onRemoteScreenCastStateChanged(string uid, int state)
    {
        // The state is stored before the event fires, so handlers calling GetRemoteScreenCastState
        // see the new value. The uid is dropped, so the stored value is simply the last one
        // reported for any user.
        m_RemoteScreenCastState = state;
        eventRemoteScreenCastStateChanged?.Invoke(state);
    }

    public void onReceivedMsg(string msg)
    {
        eventMsgReceived?.Invoke(msg);
    }

    public int GetRemoteScreenCastState()
    {
        return m_RemoteScreenCastState;
    }

    public void onAudioVolumeIndication(string uid, bool active, int volume)
    {
        // Each event fires on whatever thread invokes the callback, not necessarily Unity's main
        // thread.
        eventAudioVolumeIndication?.Invoke(uid, active, volume);
    }
}
