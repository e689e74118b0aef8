/*
 * Holds string constants shared across the namespace: service endpoints, an application id, a
 * message name, and the channel server name with its route names.
 */
namespace RenbeVik
{
    public static class Const
    {
        public const string ND_VOICE_MEETING_LOGIN = "https://meeting-login.example/v2/api/login";
        public const string ND_VOICE_MEETING_CREATE = "https://meeting-login.example/v2/api/conferences";
        /// <summary>
        /// Ends with a slash so that a path segment can be appended to it.
        /// </summary>
        public const string ND_VOICE_MEETING_JOIN = "https://meeting-login.example/v2/api/conferences/";
        public const string ND_VOICE_MEETING_CONFERENCE_LIST = "https://meeting-login.example/v2/api/log/user_conferences";
        public const string ND_MEETING_APPOINTS_CONFERENCE_LIST = "https://meeting-login.example/v2/api/conferences/appoints";
        /// <summary>
        /// The {0} placeholder must be filled with string.Format before this value is used as an
        /// address.
        /// </summary>
        public const string ND_MEETING_MEMBER_LIST = "https://meeting-login.example/v2/api/conferences/{0}/members";
        public const string SPDAPPID = "YOUR_APP_ID";
        public const string Msg_UpdateMeetingResourceFinish = "MeetingStageLogic_Loading.UpdateResourceFinish";
        public const string ServerName = "PelneNixServer";
        /// <summary>
        /// These route names are prefixed with ServerName; PelneNixPCPlugin checks incoming routes
        /// against AvatarData and writes to ApplicationData and SwitchWebCamera.
        /// </summary>
        public const string AvatarData = "PelneNixServer_AvatarData";
        public const string ApplicationData = "PelneNixServer_ApplicationData";
        public const string SwitchWebCamera = "PelneNixServer_SwitchWebCamera";
    }
}
