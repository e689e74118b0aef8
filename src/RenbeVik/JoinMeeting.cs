/*
 * JoinMeetingInfo.Ser writes the four join-request keys into the caller's JsonData and returns it.
 * JoinMeetingInfoResPo.DeSer fills the join reply's identifiers, token, name and status from
 * matching keys.
 */
using LitJson;
using GameNetClient;
namespace RenbeVik
{
    public class JoinMeetingInfo
    {
        /// <summary>
        /// plat defaults to "pc" and if_v4 to 1. from_device_detail and nick_name stay null until
        /// they are set.
        /// </summary>
        public string plat = "pc";
        public string from_device_detail;
        public string nick_name;
        public int if_v4 = 1;
        public JsonData Ser(JsonData jsonData)
        {
            JsonHelper.WriteBaseType(jsonData, "plat",this.plat);
            JsonHelper.WriteBaseType(jsonData, "from_device_detail",this.from_device_detail);
            JsonHelper.WriteBaseType(jsonData, "nick_name",this.nick_name);
            JsonHelper.WriteBaseType(jsonData, "if_v4",this.if_v4);
            return jsonData;
        }
    }

    public class JoinMeetingInfoResPo
    {
        public string tenant_id;
        public string conference_id;
        public string uid;
        public string token;
        public string name;
        public int conference_status;
        public void DeSer(JsonData jsonData)
        {
            tenant_id = JsonHelper.ReadBaseType<string>(jsonData, "tenant_id");
            conference_id = JsonHelper.ReadBaseType<string>(jsonData, "conference_id");
            uid = JsonHelper.ReadBaseType<string>(jsonData, "uid");
            token = JsonHelper.ReadBaseType<string>(jsonData, "token");
            name = JsonHelper.ReadBaseType<string>(jsonData, "name");
            // conference_status is the only field here read as an int; all the others are strings.
            conference_status = JsonHelper.ReadBaseType<int>(jsonData, "conference_status");
        }
    }
}
