/*
 * LoginMeetingInfo.DeSer reads "token" and "meeting_url", then passes the nested "user_info"
 * object to LoginUserInfo. LoginUserInfo runs MsgBase's reading before taking "uid".
 */
using LitJson;
using GameNetClient;
namespace RenbeVik
{ 
    public class LoginUserInfo : MsgBase
    {
        public string uid;

        public override void DeSerialize(JsonData json)
        {
            base.DeSerialize(json);
            uid = JsonHelper.ReadBaseType<string>(json,"uid");
        }
    }

    public class LoginMeetingInfo
    {
        public string token;
        public string meeting_url;
        public LoginUserInfo user_info;

        public void DeSer(JsonData jsonData)
        {
            token = JsonHelper.ReadBaseType<string>(jsonData, "token");
            meeting_url = JsonHelper.ReadBaseType<string>(jsonData, "meeting_url");
            user_info = JsonHelper.ReadClass<LoginUserInfo>(jsonData, "user_info");
        }
    }
}
