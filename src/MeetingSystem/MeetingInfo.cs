namespace MeetingSystem
{
    public class PlayerInfo
    {
    }

    public class UserJoinConferenceInfo
    {
        public string conference_id;
        public string name;
    }

    public class ConferenceMemberInfo
    {
        public string UId;
        public string UserId;
        public string AccountType;
        public string NickName;
        /// <summary>
        /// The member's extension tag, null when the member has none.
        /// </summary>
        public string Ext;
    }
}
