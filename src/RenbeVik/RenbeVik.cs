/*
 * Wraps a conference service and a native RTC engine behind one meeting engine object. Init logs
 * in over HTTP and caches the login reply; CreateMeeting, JoinMeeting and the list and member
 * queries each send that cached token, so they throw a NullReferenceException if no login has
 * succeeded yet. A successful join reply creates the native engine, joins its channel and
 * registers native handlers for messages, volume, video frames and screen-cast state. HTTP
 * requests run as coroutines on the object returned by GetCallbackQueue. Native callbacks reach
 * the instance through the static _meetingEngine and mostly enqueue their work on that same queue,
 * so listeners are called when the queue runs it, not inside the native call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using MeetingSystem;
using LitJson;
using AOT;
using UnityEngine;
using UnityEngine.Networking;

namespace RenbeVik
{
    public partial class RenbeVik : IMeetingEngine
    {

        public event Action<int, string> OnBroadcastMsgEvent;
        public event Action OnConnectedToMasterEvent;
        /// <summary>
        /// Raised by CreateMeeting only when the request succeeds, right after its callback has
        /// received the conference id.
        /// </summary>
        public event Action OnCreatedRoomEvent;
        /// <summary>
        /// Raised by JoinMeeting only when the native channel join returns OK. It carries the name
        /// from the join reply.
        /// </summary>
        public event Action<string> OnJoinedRoomEvent;
        public event Action<PlayerInfo> OnPlayerEnteredRoomEvent;
        public event Action<string> OnErrorInfoEvent;
        /// <summary>
        /// Raised at the start of LeaveMeeting, before the native channel is left.
        /// </summary>
        public event Action OnLeaveRoomEvent;
        /// <summary>
        /// Invoked from the callback queue with the state the native layer reported, after
        /// m_RemoteScreenCastState has already been updated.
        /// </summary>
        public OnRemoteScreenCastStateChangedHandler OnRemoteScreenCastStateChanged { get; set; }

        /// <summary>
        /// Each call gets width, height and a newly allocated array of width*height*1.5 bytes.
        /// </summary>
        public OnRenderVideoFrameHandler OnRenderVideoFrame{ get; set; }
        public int RoomNumber { get; private set; }
        public bool IsSpectator { get; private set; }


        /// <summary>
        /// Set as soon as the login request is started. It is cleared again by a failed login or by
        /// UnLoad.
        /// </summary>
        private bool isInit = false;
        
        /// <summary>
        /// Resolved against Application.dataPath and handed to the native CreatRecEngine on every
        /// successful join reply.
        /// </summary>
        private string melteVelExePath = System.IO.Path.Combine(Application.dataPath, "../Plugins/MelteVel/MelteVel.exe");
       
        /// <summary>
        /// Static link that lets the static native callbacks reach the instance. Init sets it only
        /// when it actually starts a login. The instance handlers below also go through it rather
        /// than through this.
        /// </summary>
        public static RenbeVik _meetingEngine = null;

        /// <summary>
        /// Created on first use by GetCallbackQueue. UnLoad releases it but keeps the reference.
        /// </summary>
        public MelteVelCallbackObject callbackObject = null;
        
        /// <summary>
        /// Replaced on each successful login. Its token is the header value for every later
        /// conference request.
        /// </summary>
        private LoginMeetingInfo _loginMeetingInfo;
        private string meetingToken;
        private string _meetingID;
        /// <summary>
        /// Last remote screen-cast state reported by the native layer. Init resets it to 0.
        /// </summary>
        private int m_RemoteScreenCastState = 0;

        
        private MsgReciveDelegate m_reciveHandler = null;
        private VideoRenderDelegete m_videoRenderHandler = null;
        private System.Action _onUpdateReciveMessageAciton;
        /// <summary>
        /// Init points this at UpdateReciveMsg, so invoking it calls the native
        /// UpdateReciveMessage.
        /// </summary>
        public System.Action OnUpdateReciveMessageAciton
        {
            get
            {
                return _onUpdateReciveMessageAciton;
            }
            set
            {
                _onUpdateReciveMessageAciton = value;
            }
        }
        
        /// <summary>
        /// Receives only the message text from ReciveMsgHandler, and only by way of the callback
        /// queue.
        /// </summary>
        private Action<string> _onReceiveMsgEvent;
        public Action<string> OnReceiveMsgEvent
        {
            get
            {
                return _onReceiveMsgEvent;
            }
            set
            {
                _onReceiveMsgEvent = value;
            }
        }

        /// <summary>
        /// Receives uid, active flag and volume from the native volume indication, by way of the
        /// callback queue.
        /// </summary>
        private Action<string, bool, int> _onAudioVolumeIndicationEvent;
        public Action<string, bool, int> OnAudioVolumeIndicationEvent
        {
            get
            {
                return _onAudioVolumeIndicationEvent;
            }
            set
            {
                _onAudioVolumeIndicationEvent = value;
            }
        }
        /// <summary>
        /// Later calls skip the login and report true with the cached uid, even while the first
        /// login request is still pending. The uid is then null. A failed login is tried again.
        /// </summary>
        public void Init(bool isSpectator , Action<bool, string> callBack = null)
        {
            if (isInit)
            {
                if (callBack != null)
                {
                    callBack(true, _loginMeetingInfo?.user_info?.uid);
                }
                return;
            }
            
            // Set before the request starts, so native callbacks registered later by JoinMeeting
            // find this instance.
            _meetingEngine = this;

            // POSTs the login JSON. Its Authorization header comes from GetAuthorization, computed
            // now, before the coroutine runs.
            this.GetCallbackQueue().StartCoroutine(UnityWebRequestHelp.WebRequest(
                "https://conf-gateway.example/v2/api/login",
                new UploadHandlerRaw(Encoding.Default.GetBytes(CreateLoginJson())),
                new Dictionary<string, string>()
                {
                    {"Content-Type", "application/json"},
                    {"Authorization", GetAuthorization()},
                    {"sdp-app-id", "YOUR_SDP_APP_ID"}
                },
                (success, msg) =>
                {
                    // Stays an empty string on failure. On success it is whatever uid the reply
                    // holds, possibly null.
                    var uId = "";
                    if (success)
                    {
                        // A successful reply replaces any earlier login info.
                        JsonData jsonData = JsonMapper.ToObject(msg);
                        LoginMeetingInfo loginMeetingInfo = new LoginMeetingInfo();
                        loginMeetingInfo.DeSer(jsonData);
                        _loginMeetingInfo = loginMeetingInfo;
                        uId = _loginMeetingInfo?.user_info?.uid;
                    }
                    else
                    {
                        isInit = false;
                    }
                    if (callBack != null)
                    {
                        callBack(success, uId);
                    }
                }, "POST"
            ));

            isInit = true;
            // These run on every Init that gets past the early return. The remote cast state
            // starts again from 0.
            m_reciveHandler = new MsgReciveDelegate(ReceiveIOSMsg);
            m_videoRenderHandler = new VideoRenderDelegete(VideoRenderHandler);
            m_RemoteScreenCastState = 0;
            OnUpdateReciveMessageAciton = UpdateReciveMsg;

        }
        
        public void UpdateReciveMsg()
        {
            MelteVelPlugin.UpdateReciveMessage();
        }

        /// <summary>
        /// Only name and four fixed flags set to 1 go into the request. The start time is one hour
        /// after the current local time.
        /// </summary>
        public void CreateMeeting(string roomName, string name, bool isOpen = true, bool isVisible = true, byte maxPlayers = 6, Action<bool, string> callBack = null)
        {
            Debug.Log("开始 CreatMettion");

            CreatMeetingInfo creatMeetingInfo = new CreatMeetingInfo();
            creatMeetingInfo.name = name;
            creatMeetingInfo.host_video = 1;
            creatMeetingInfo.host_audio = 1;
            creatMeetingInfo.participant_video = 1;
            creatMeetingInfo.options_audio = 1;
            // A local time of 14:05:30.123 at offset +08:00 yields a begin_time ending in
            // T15:05:30.123+0800. The colon in the offset is removed.
            var dateTime = System.DateTime.Now.AddHours(1);
            string current = dateTime.ToString("yyyy-MM-ddTHH:mm:ss.fff");
            string zone = dateTime.ToString("zzz");
            zone = zone.Replace(":", "");
            creatMeetingInfo.begin_time = current + zone;

            JsonData jsonData = new JsonData();
            creatMeetingInfo.Ser(jsonData);
            // Reads _loginMeetingInfo.token here, so it throws before any request is sent if no
            // login has succeeded.
            this.GetCallbackQueue().StartCoroutine(UnityWebRequestHelp.WebRequest(
                "https://conf-gateway.example/v2/api/conferences",
                new UploadHandlerRaw(Encoding.Default.GetBytes(jsonData.ToJson())),
                new Dictionary<string, string>()
                {
                    {"Content-Type", "application/json"},
                    {"nd-meeting-token", _loginMeetingInfo.token},
                    {"sdp-app-id", "YOUR_SDP_APP_ID"}
                },
                (success, msg) =>
                {
                    if (success)
                    {
                        // On success the callback gets the conference_id from the reply and then
                        // OnCreatedRoomEvent fires. On failure the callback gets null and no event
                        // fires.
                        JsonData resJsonData = JsonMapper.ToObject(msg);
                        CreatMeetingInfoResPo creatMeetingInfoResPo = new CreatMeetingInfoResPo();
                        creatMeetingInfoResPo.DeSer(resJsonData);
                        
                        callBack?.Invoke(success, creatMeetingInfoResPo.conference_id);
                        OnCreatedRoomEvent?.Invoke();
                    }
                    else
                    {
                        callBack?.Invoke(success, null);
                    }
                    
                }, "POST"
            ));
        }

        /// <summary>
        /// Two stages. First the join request goes to the conference service. Then, only if it
        /// succeeds, the native engine is created, its channel joined with the token and conference
        /// id from the reply, and the native handlers registered.
        /// </summary>
        public void JoinMeeting(string roomId, string nickName, string ext = null, Action<bool> callBack = null)
        {
            // Recorded before the request is sent, so it holds the room id even when the join
            // fails.
            _meetingID = roomId;

            Debug.LogError("开始 JoinMeeting");

            JoinMeetingInfo joinMeetingInfo = new JoinMeetingInfo();
            joinMeetingInfo.nick_name = nickName;
            // Sets the device label and the if_v4 flag. The flag is 1 for Windows and any unlisted
            // platform, and 0 for iOS and Android.
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    joinMeetingInfo.from_device_detail = "PC";
                    joinMeetingInfo.if_v4 = 1;
                    break;
                case RuntimePlatform.IPhonePlayer:
                    joinMeetingInfo.from_device_detail = "ios";
                    joinMeetingInfo.if_v4 = 0;
                    break;
                case RuntimePlatform.Android:
                    joinMeetingInfo.from_device_detail = "android";
                    joinMeetingInfo.if_v4 = 0;
                    break;
                default:
                    joinMeetingInfo.from_device_detail = "None";
                    joinMeetingInfo.if_v4 = 1;
                    break;
            }

            JsonData jsonData = new JsonData();
            joinMeetingInfo.Ser(jsonData);
            this.GetCallbackQueue().StartCoroutine(UnityWebRequestHelp.WebRequest(
                "https://conf-gateway.example/v2/api/conferences/" + roomId + "/adds",
                new UploadHandlerRaw(Encoding.Default.GetBytes(jsonData.ToJson())),
                new Dictionary<string, string>()
                {
                    {"Content-Type", "application/json"},
                    {"nd-meeting-token" , _loginMeetingInfo.token},
                    {"sdp-app-id", "YOUR_SDP_APP_ID"}
                },
                (success, msg) =>
                {
                    if (success)
                    {
                        Debug.LogError("  joinMeeting result :" + success);

                        JsonData resJsonData = JsonMapper.ToObject(msg);
                        JoinMeetingInfoResPo joinMeetingInfoResPo = new JoinMeetingInfoResPo();
                        joinMeetingInfoResPo.DeSer(resJsonData);
                        Debug.LogErrorFormat("joinMeetingInfoResPo conference_id--[{0}] tenant_id[{1}]  uid[{2}]  conference_status[{3}]", joinMeetingInfoResPo.conference_id, joinMeetingInfoResPo.tenant_id, joinMeetingInfoResPo.uid, joinMeetingInfoResPo.conference_status);
        
                        Debug.LogError("ExePath:" + melteVelExePath);
                        // A new native engine is created for each successful join reply, always
                        // before the channel join.
                        MelteVelPlugin.CreatRecEngine(melteVelExePath);

                        // A null ext becomes an empty string before it is passed to the native
                        // join.
                        if (ext == null)
                        {
                            ext = "";
                        }
                        // success is overwritten with the native result, so callBack reports false
                        // when the HTTP join worked but the channel join did not.
                        success = MelteVelPlugin.DebugError(MelteVelPlugin.JoinChannelRoom(joinMeetingInfoResPo.token, joinMeetingInfoResPo.conference_id, nickName, ext));

                        if (success)
                        {
                            OnJoinedRoomEvent?.Invoke(joinMeetingInfoResPo?.name);
                        }
                        // The handlers and the share render are registered whatever the channel
                        // join returned, but only after the HTTP join succeeded.
                        MelteVelPlugin.SetMsgHandler(ReciveMsgHandler);
                        MelteVelPlugin.SetVolumeIndicationHandler(OnAudioVolumeIndicationHandler);
                        InitShareRender();
                    }

                    // Gets false when the HTTP join failed, and otherwise the native channel join
                    // result.
                    callBack?.Invoke(success);
                }, "POST"
            ));
        }
        /// <summary>
        /// Registers the native video frame observer, then the frame and cast-state callbacks.
        /// Frames and state changes then arrive through OnRenderVideoFramePC and
        /// OnRemoteScreenCastStateChangedPC.
        /// </summary>
        private void InitShareRender()
        {
            Debug.Log("InitShareRender begin ");

            RenbeVik.RegisterVideoFrameObserver();
           
            MelteVelPlugin.RegistOnRenderVideoFrame(OnRenderVideoFramePC);
            MelteVelPlugin.RegistRemoteScreenCastState(OnRemoteScreenCastStateChangedPC);
            Debug.Log("InitShareRender end ");

        }

        /// <summary>
        /// GETs the user's conference log. It maps each entry to a UserJoinConferenceInfo holding
        /// only conference_id and name. The callback gets null on HTTP failure or when the reply
        /// has no list.
        /// </summary>
        public void GetUserconferences(Action<List<UserJoinConferenceInfo>> callback)
        {
            this.GetCallbackQueue().StartCoroutine(UnityWebRequestHelp.WebRequest("https://conf-gateway.example/v2/api/log/user_conferences",
                null, new Dictionary<string, string>{
                {"Content-Type", "application/json"},
                    {"nd-meeting-token" , _loginMeetingInfo.token},
                    {"sdp-app-id", "YOUR_SDP_APP_ID"}
                }, (success, msg) =>
                {
                    if (success)
                    {
                        JsonData jsonData = JsonMapper.ToObject(msg);
                        UserConferenceInfoList userConferenceInfoList = new UserConferenceInfoList();
                        userConferenceInfoList.DeSerialize(jsonData);
                        // A reply without the list gives null, not an empty list. An empty list in
                        // the reply gives an empty result.
                        if (userConferenceInfoList == null || userConferenceInfoList.ConferenceInfoList == null)
                        {
                            Debug.LogError("GetUserconferences faild  userConferenceInfoList null");
                            callback?.Invoke(null);
                            return;
                        }
                        
                        List<UserJoinConferenceInfo> userJoinConferenceInfoList = new List<UserJoinConferenceInfo>();
                        foreach (var conferenceMsgInfo in userConferenceInfoList.ConferenceInfoList)
                        {
                            UserJoinConferenceInfo userJoinConferenceInfo = new UserJoinConferenceInfo();
                            userJoinConferenceInfo.conference_id = conferenceMsgInfo.conference_id;
                            userJoinConferenceInfo.name = conferenceMsgInfo.name;
                            userJoinConferenceInfoList.Add(userJoinConferenceInfo);
                        }
                        // The callback runs before the count is logged, so an exception in it
                        // skips the log.
                        callback?.Invoke(userJoinConferenceInfoList);
                        Debug.LogFormat(" GetUserconferences sucess [{0}] ", userConferenceInfoList.count);
                        
                    }
                    else
                    {
                        callback?.Invoke(null);
                        Debug.LogError("GetUserconferences faild");
                    }
                    
                }, "GET"));
        }
        
        /// <summary>
        /// Same mapping and null rules as GetUserconferences, applied to the appointed-conferences
        /// endpoint.
        /// </summary>
        public void GetUserAppointConferences(Action<List<UserJoinConferenceInfo>> callback)
        {
            this.GetCallbackQueue().StartCoroutine(UnityWebRequestHelp.WebRequest(
                "https://conf-gateway.example/v2/api/conferences/appoints", null, new Dictionary<string, string>{
                    {"Content-Type", "application/json"},
                    {"nd-meeting-token" , _loginMeetingInfo.token},
                    {"sdp-app-id", "YOUR_SDP_APP_ID"}
                }, (success, msg) =>
                {
                    if (success)
                    {
                        JsonData jsonData = JsonMapper.ToObject(msg);
                        UserConferenceInfoList userConferenceInfoList = new UserConferenceInfoList();
                        userConferenceInfoList.DeSerialize(jsonData);
                        if (userConferenceInfoList == null  || userConferenceInfoList.ConferenceInfoList == null)
                        {
                            Debug.LogError("GetUserconferences faild  userConferenceInfoList null");
                            callback?.Invoke(null);
                            return;
                        }
                        
                        List<UserJoinConferenceInfo> userJoinConferenceInfoList = new List<UserJoinConferenceInfo>();
                        foreach (var conferenceMsgInfo in userConferenceInfoList.ConferenceInfoList)
                        {
                            UserJoinConferenceInfo userJoinConferenceInfo = new UserJoinConferenceInfo();
                            userJoinConferenceInfo.conference_id = conferenceMsgInfo.conference_id;
                            userJoinConferenceInfo.name = conferenceMsgInfo.name;
                            userJoinConferenceInfoList.Add(userJoinConferenceInfo);
                        }
                        callback?.Invoke(userJoinConferenceInfoList);
                        
                        Debug.LogFormat(" GetUserconferences sucess [{0}] ", userConferenceInfoList.count);
                    }
                    else
                    {
                        callback?.Invoke(null);
                        Debug.LogError("GetUserconferences faild");
                    }
                    
                }, "GET"));
        }

        /// <summary>
        /// GETs the member list of one conference and copies each user's ids, account type, nick
        /// name and tag into a ConferenceMemberInfo.
        /// </summary>
        public void GetOnLineConferenceMemberListById(string conferenceId, Action<List<ConferenceMemberInfo>> callback)
        {
            this.GetCallbackQueue().StartCoroutine(UnityWebRequestHelp.WebRequest(
                $"https://conf-gateway.example/v2/api/conferences/{conferenceId}/members",null, new Dictionary<string, string>{
                    {"Content-Type", "application/json"},
                    {"nd-meeting-token" , _loginMeetingInfo.token},
                    {"sdp-app-id", "YOUR_SDP_APP_ID"}
                }, (success, msg) =>
                {
                    if (success)
                    {
                        JsonData jsonData = JsonMapper.ToObject(msg);
                        ConferenceMemberListInfo memberListInfo = new ConferenceMemberListInfo();
                        memberListInfo.DeSerialize(jsonData);
                        // A missing user_list gives null to the callback rather than an empty
                        // list.
                        if (memberListInfo?.user_list == null )
                        {
                            Debug.LogError("GetOnLineConferenceMemberListById faild  memberListInfo null");
                            callback?.Invoke(null);
                            return;
                        }
                        
                        List<ConferenceMemberInfo> conferenceMemberInfos = new List<ConferenceMemberInfo>();
                        foreach (var httpMemberInfo in memberListInfo.user_list)
                        {
                            
                            ConferenceMemberInfo conferenceMemberInfo = new ConferenceMemberInfo();
                            conferenceMemberInfo.UId = httpMemberInfo.uid;
                            conferenceMemberInfo.UserId = httpMemberInfo.user_id;
                            conferenceMemberInfo.AccountType = httpMemberInfo.account_type;
                            conferenceMemberInfo.NickName = httpMemberInfo.nick_name;
                            // Ext is null when a member has no extension object.
                            conferenceMemberInfo.Ext = httpMemberInfo.extension?.tag;
                            conferenceMemberInfos.Add(conferenceMemberInfo);
                        }
                        callback?.Invoke(conferenceMemberInfos);
                        Debug.LogFormat(" GetOnLineConferenceMemberListById sucess [{0}] ", conferenceMemberInfos.Count);
                        
                    }
                    else
                    {
                        callback?.Invoke(null);
                        Debug.LogError("GetOnLineConferenceMemberListById faild");
                    }
                    
                }, "GET"));
        }

        /// <summary>
        /// Fires OnLeaveRoomEvent first, then leaves the channel with false and runs one
        /// UpdateReciveMessage. The native engine stays alive until UnLoad calls DestroyRecEngine.
        /// </summary>
        public void LeaveMeeting()
        {
            Debug.Log("LeaveRoom");
            OnLeaveRoomEvent?.Invoke();

            MelteVelPlugin.DebugError(MelteVelPlugin.LeaveChannel(false));
            
            MelteVelPlugin.UpdateReciveMessage();

        }

        /// <summary>
        /// 发送协议
        /// </summary>
        /// <param name="msg">发送内容</param>
        public void SendRequest(string msg)
        {
            MelteVelPlugin.SendRtcMessage(msg, 0);
        }

        /// <summary>
        /// Serialized only to build the log line in StartScreenCaptureByDisplayId. The native call
        /// takes the raw arguments.
        /// </summary>
        private class ScreenCaptureParam
        {
            public string displayId;
            public string width;
            public string height;
        }

        /// <summary>
        /// Clearing isInit makes the next Init log in again. The native engine is destroyed after
        /// the callback object is released.
        /// </summary>
        public void UnLoad()
        {
            isInit = false;
            // The callback object is released but the reference is kept, so GetCallbackQueue will
            // return the same object afterwards.
            callbackObject?.Release();
            Debug.Log("UnLoad RenbeVik");
            MelteVelPlugin.DestroyRecEngine();

        }

        /// <summary>
        /// Produces the login body {"type":"uc"}.
        /// </summary>
        private string CreateLoginJson()
        {
            JsonData login = new JsonData();
            login["type"] = "uc";

            return login.ToJson();
        }

        /// <summary>
        /// Builds a request description for the login endpoint only to get its method, url and
        /// host. The login module signs these into the credential, choosing GetLoginHeader when it
        /// has no login data and GetLoginSHeader when it does.
        /// </summary>
        public string GetAuthorization()
        {
            PriviZo.Network.NetworkRequest networkRequest = new PriviZo.Network.NetworkRequest("conf-gateway.example", "/v2/api/login", null, BestHTTP.HTTPMethods.Post);
            networkRequest.scheme = "https://";

            //header
            PriviZo.Network.Login.LoginData loginData = PriviZo.Network.Login.LoginModule.Instance.GetLoginData();
            string credential;
            if (loginData == null)
            {
                credential = PriviZo.Network.Login.LoginModule.Instance.GetLoginHeader(networkRequest.method, networkRequest.url, networkRequest.host);
            }
            else
            {
                credential = PriviZo.Network.Login.LoginModule.Instance.GetLoginSHeader(loginData, networkRequest.method, networkRequest.url, networkRequest.host);
            }
            Debug.Log("networkRequest.method:" + networkRequest.method);
            Debug.Log("networkRequest.url:" + networkRequest.url);
            Debug.Log("networkRequest.host:" + networkRequest.host);
            return credential;
        }

        #region 回调
        public delegate bool MsgDelegate(string strRoute, IntPtr pData, int nSize);
        public delegate void MsgReciveDelegate(string msg);
        [MonoPInvokeCallback(typeof(MsgReciveDelegate))]
        public static void ReceiveIOSMsg(string msg)
        {
        }

        #endregion

        /// <summary>
        /// Every HTTP coroutine and every queued native callback goes through the object returned
        /// here. The first call creates it.
        /// </summary>
        public MelteVelCallbackQueue GetCallbackQueue()
        {
            if (callbackObject == null)
            {
                callbackObject = new MelteVelCallbackObject("MonoTest");
            }
            return callbackObject._CallbackQueue;
        }
         
        /// <summary>
        /// Receives the three planes of a YUV 4:2:0 frame separately, with a stride for each.
        /// </summary>
        public delegate void VideoRenderDelegete( int width,int height,int strideY, int strideU, int strideV, IntPtr dataY, IntPtr dataU, IntPtr dataV);

        [MonoPInvokeCallback(typeof(RenbeVik.VideoRenderDelegete))]
        static void VideoRenderHandler(int width, int height, int strideY, int strideU, int strideV, IntPtr dataY, IntPtr dataU, IntPtr dataV)
        {
            // new texture byte length
            int byteLength = (int)(width * height * 1.5f);

            int sU = byteLength * 4 / 6;
            int sV = byteLength * 5 / 6;

            int Ylen = width * height;
            int Ulen = (width * height) >> 2;
            int Vlen = (width * height) >> 2;

            byte[] bytes = new byte[byteLength];

            // Each plane is copied as one contiguous block of width*height or width*height/4
            // bytes.
            System.Runtime.InteropServices.Marshal.Copy(dataY, bytes, 0, Ylen);
            System.Runtime.InteropServices.Marshal.Copy(dataU, bytes, sU, Ulen);
            System.Runtime.InteropServices.Marshal.Copy(dataV, bytes, sV, Vlen);

            // Unlike OnRenderVideoFramePC, this invokes listeners directly rather than through the
            // callback queue.
            _meetingEngine?.OnRenderVideoFrame?.Invoke(width, height, bytes);
        }

        /// <summary>
        /// The JSON string and its UTF-8 byte count are computed only for the log line. The native
        /// call gets the raw arguments.
        /// </summary>
        public void StartScreenCaptureByDisplayId(int displayId, int x, int y, int width, int height, int frameRate, int bitrate, bool captureMouseCursor)
        {
            ScreenCaptureParam screenCaptureParam = new ScreenCaptureParam() { displayId = displayId.ToString(), width = width.ToString(), height = height.ToString() };
            string str = JsonMapper.ToJson(screenCaptureParam);
            int len = Encoding.UTF8.GetByteCount(str);
            // A negative displayId throws an OverflowException.
            MelteVelPlugin.StartScreenCaptureByDisplayId(checked((uint)displayId), x, y, width, height, frameRate, bitrate, captureMouseCursor);

            Debug.Log("开启共享: " + str + " size: " + len);
        }
        public void StopScreenCapture()
        {
            Debug.Log("关闭共享: ");

            MelteVelPlugin.StopScreenCapture();
        }
        /// <summary>
        /// Returns the last state stored by OnRemoteScreenCastStateChangedPC, or 0 if none has
        /// arrived since Init.
        /// </summary>
        public int GetRemoteScreenCastState()
        {
            return m_RemoteScreenCastState;
        }
        public int GetSystemMonitors()
        {
            return MelteVelPlugin.GetSystemMonitors();
        }
        /// <summary>
        /// Static wrappers that discard the native return code.
        /// </summary>
        public static void RegisterVideoFrameObserver()
        {
            MelteVelPlugin.RegisterVideoFrameObserver();
        }

        public static void UnRegisterVideoFrameObserver()
        {
            MelteVelPlugin.UnRegisterVideoFrameObserver();
        }
        [MonoPInvokeCallback(typeof(MelteVelPlugin.EngineEventOnRenderVideoFrame))]
        public static void OnRenderVideoFramePC(int videoFrameType, IntPtr source, int width, int height)
        {
            // Frames are dropped when Init has not run or no callback object exists yet. A
            // 1280x720 frame copies 1382400 bytes.
            if (_meetingEngine != null && _meetingEngine.callbackObject != null)
            {
                // The copy from source, width*height*1.5 bytes, runs inside the native callback,
                // while the buffer is valid; the queue hands on the copy.
                int len = (int)(width * height * 1.5);
	
                byte[] bytes = new byte[len];
                Marshal.Copy(source, bytes, 0, len);
			
                _meetingEngine?.callbackObject?._CallbackQueue?.EnQueue(() => {
                
                _meetingEngine?.OnRenderVideoFrame?.Invoke(width, height, bytes);
                
                });
                
            }
        }
        /// <summary>
        /// The state is stored immediately, so GetRemoteScreenCastState reflects it even before
        /// queued listeners run or when no callback object exists.
        /// </summary>
        public void OnRemoteScreenCastStateChangedPC( int state)
        {
            m_RemoteScreenCastState = state;

            if (_meetingEngine != null && _meetingEngine.callbackObject != null)
            {
                _meetingEngine?.callbackObject?._CallbackQueue?.EnQueue(() =>
                {
                    _meetingEngine?.OnRemoteScreenCastStateChanged?.Invoke(state);
                
                });
                
            }
            
        }

        public void SetPlaybackSignalVolume(int volume)
        {
        }

        public void OnActiveSpeakerHandler(string uid)
        {
            
        }
        
        /// <summary>
        /// Only msg reaches listeners. sender and ext are not passed on.
        /// </summary>
        public void ReciveMsgHandler(string sender, string msg, string ext)
        {
            // Like the volume indications, messages reach listeners on the queue.
            if (_meetingEngine != null && _meetingEngine.callbackObject != null)
            {
                _meetingEngine?.callbackObject?._CallbackQueue?.EnQueue(() =>
                {
                    _meetingEngine?.OnReceiveMsgEvent?.Invoke(msg);
                });
            }
        }

        /// <summary>
        /// uid, active and volume are captured in the lambda and delivered unchanged when the queue
        /// runs it.
        /// </summary>
        public void OnAudioVolumeIndicationHandler(string uid, bool active,int volume)
        {
            if (_meetingEngine != null && _meetingEngine.callbackObject != null)
            {
                _meetingEngine?.callbackObject?._CallbackQueue?.EnQueue(() =>
                {
                    _meetingEngine?.OnAudioVolumeIndicationEvent?.Invoke(uid,active,volume);
                
                });
                
            }
        }
    }
}
