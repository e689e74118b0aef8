/*
 * Provides audio and video switches for the voice engine. Each setter stores the flag and then
 * passes it to the native RTC engine, logging an error if the native call does not return OK.
 */
using PriviZo.Network;
using PriviZo.Network.Login;
using MeetingSystem;
using UnityEngine;

namespace RenbeVik {
    public class TaldaLorEngine : IVoiceEngine {

        bool _enableRecorder = false;
        bool _enableVideo = false;
        /// <summary>
        /// The flag is stored before the native call, so the getter reports the requested value
        /// even when that call fails.
        /// </summary>
        public bool EnableRecorder {
            get {
                return _enableRecorder;
            }
            set {
                _enableRecorder = value;
                MelteVelPlugin.DebugError(MelteVelPlugin.SetRtcAudio(value));
            }
        }
        public bool EnableVideo {
            get {
                return _enableVideo;
            }
            set {
                _enableVideo = value;
                MelteVelPlugin.DebugError(MelteVelPlugin.SetRtcVideo(value));
            }
        }

    }
}
