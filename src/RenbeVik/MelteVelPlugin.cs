using System;
using System.Runtime.InteropServices;

using AOT;
using UnityEngine;

using MeetingSystem;

namespace RenbeVik
{
    /// <summary>
    /// plugin导出接口
    /// </summary>
    public class MelteVelPlugin
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public enum ErrorState
        {
            UnKnown = -1,
            OK = 0,
            AlreadyInitialized = 1,
            NotInitialized = 2,
        }
       
        public delegate void EventRemoteScreenCastState(int state);
        
        public delegate void EngineEventOnRenderVideoFrame(int videoFrameType, IntPtr source,  int width, int height);
        

        public const string LibName = "RtcEngine";
#if !UNITY_EDITOR_OSX
		[DllImport(LibName)]
		public static extern void SetMsgHandler(Action<string,string,string> cb);
		
	   [DllImport (LibName)]
	   public static extern void SetActiveSpeakHandler (Action<string> cb);

		[DllImport(LibName)]
		public static extern void SetVolumeIndicationHandler(Action<string,bool, int> cb);

		[DllImport(LibName)]
		public static extern int GetSystemMonitors();

		[DllImport(LibName)]
		public static extern void StartScreenCaptureByDisplayId(uint displayId, int x, int y, int width, int height, int frameRate, int bitrate, bool captureMouseCursor);
		[DllImport(LibName)]
		public static extern void UpdateReciveMessage();
		
		[DllImport(LibName)]
		public static extern int SendRtcMessage(string message, int nSize);

		[DllImport(LibName)]
		public static extern void StopScreenCapture();

		[DllImport(LibName)]
		public static extern int RegisterVideoFrameObserver();

		[DllImport(LibName)]
		public static extern int UnRegisterVideoFrameObserver();
		
		[DllImport(LibName)]
		public static extern void RegistOnRenderVideoFrame(EngineEventOnRenderVideoFrame onRenderVideoFrame);
		
		[DllImport(LibName)]
		public static extern void RegistRemoteScreenCastState(Action<int> onChanged);
		
		[DllImport(LibName)]
		public static extern int CreatRecEngine(string parameter);

		[DllImport(LibName)]
		public static extern int JoinChannelRoom(string token, string channelId, string info,string ext);

		[DllImport(LibName)]
		public static extern int SetRtcAudio(bool enable);

		[DllImport(LibName)]
		public static extern int SetRtcVideo(bool enable);

		[DllImport(LibName)]
		public static extern int LeaveChannel(bool finish);

		[DllImport(LibName)]
		public static extern int DestroyRecEngine();
		
		public static bool DebugError(int result)
        {
            if (result == (int)ErrorState.OK)
            {
                return true;
            }
            Debug.LogError("MelteVelPlugin error");
            return false;
        }
	 #endif
    }
}
