/*
 * Defines how a game runs a meeting: the game calls the methods, and nearly all results come back
 * through callback arguments, events or delegate properties rather than return values. Program.cs
 * calls them in the order Init, CreateMeeting, JoinMeeting, list queries, SendRequest, screen
 * capture, LeaveMeeting, UnLoad, waiting for each answer before the next, while its frame loop
 * invokes OnUpdateReciveMessageAciton.
 */
using System;
using System.Collections.Generic;

namespace MeetingSystem
{
    /// <summary>
    /// Program.cs waits for state 0 after StopScreenCapture.
    /// </summary>
    public delegate void OnRemoteScreenCastStateChangedHandler(int state);

    /// <summary>
    /// data holds width*height*1.5 bytes of one I420 frame.
    /// </summary>
    public delegate void OnRenderVideoFrameHandler(int width, int height, byte[] data);

    /// <summary>
    /// What a game drives a meeting through.
    /// </summary>
    public interface IMeetingEngine
    {
        /// <summary>
        /// Events take any number of handlers through +=; the delegate-typed properties below hold
        /// one handler each, replaced on assignment.
        /// </summary>
        event Action<int, string> OnBroadcastMsgEvent;
        event Action OnConnectedToMasterEvent;
        event Action OnCreatedRoomEvent;
        event Action<string> OnJoinedRoomEvent;
        event Action<PlayerInfo> OnPlayerEnteredRoomEvent;
        event Action<string> OnErrorInfoEvent;
        event Action OnLeaveRoomEvent;
        OnRemoteScreenCastStateChangedHandler OnRemoteScreenCastStateChanged { get; set; }
        /// <summary>
        /// For a 640x360 frame, data holds 640*360*1.5 = 345600 bytes.
        /// </summary>
        OnRenderVideoFrameHandler OnRenderVideoFrame { get; set; }
        Action OnUpdateReciveMessageAciton { get; set; }
        Action<string> OnReceiveMsgEvent { get; set; }
        Action<string, bool, int> OnAudioVolumeIndicationEvent { get; set; }
        int RoomNumber { get; }
        bool IsSpectator { get; }

        void Init(bool isSpectator, Action<bool, string> callBack = null);
        void CreateMeeting(string roomName, string name, bool isOpen = true, bool isVisible = true, byte maxPlayers = 6, Action<bool, string> callBack = null);
        void JoinMeeting(string roomId, string nickName, string ext = null, Action<bool> callBack = null);
        void GetUserconferences(Action<List<UserJoinConferenceInfo>> callback);
        void GetUserAppointConferences(Action<List<UserJoinConferenceInfo>> callback);
        void GetOnLineConferenceMemberListById(string conferenceId, Action<List<ConferenceMemberInfo>> callback);
        void SendRequest(string msg);
        void StartScreenCaptureByDisplayId(int displayId, int x, int y, int width, int height, int frameRate, int bitrate, bool captureMouseCursor);
        void StopScreenCapture();
        int GetRemoteScreenCastState();
        int GetSystemMonitors();
        void SetPlaybackSignalVolume(int volume);
        void LeaveMeeting();
        void UnLoad();
    }
}
