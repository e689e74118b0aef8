/*
 * Reads a conference member list from LitJson data. ConferenceMemberListInfo turns the "user_list"
 * array into ConferenceMemberInfoRes items. Each item reads four string keys and hands the nested
 * "extension" object to ConferenceExtensionData, which takes only "tag". Both outer classes run
 * MsgBase's reading before their own keys.
 */
using System.Collections.Generic;
using GameNetClient;
using LitJson;

namespace RenbeVik
{
    public class ConferenceMemberListInfo : MsgBase
    {
        public List<ConferenceMemberInfoRes> user_list;

        public override void DeSerialize(JsonData json)
        {
            base.DeSerialize(json);
            user_list = JsonHelper.ReadArrayClass<ConferenceMemberInfoRes>(json, "user_list");
        }
    }

    public class ConferenceMemberInfoRes : MsgBase
    {
        public string uid;

        public string user_id;

        public string account_type;

        public string nick_name;

        /// <summary>
        /// Filled from the nested JSON object under "extension", not from the member's top-level
        /// keys.
        /// </summary>
        public ConferenceExtensionData extension;

        public override void DeSerialize(JsonData json)
        {
            base.DeSerialize(json);
            uid = JsonHelper.ReadBaseType<string>(json, "uid");
            user_id = JsonHelper.ReadBaseType<string>(json, "user_id");
            account_type = JsonHelper.ReadBaseType<string>(json, "account_type");
            nick_name = JsonHelper.ReadBaseType<string>(json, "nick_name");
            extension = JsonHelper.ReadClass<ConferenceExtensionData>(json, "extension");
        }
    }

    public class ConferenceExtensionData : MsgBase
    {
        public string tag;

        public override void DeSerialize(JsonData json)
        {
            tag = JsonHelper.ReadBaseType<string>(json, "tag");
        }
    }
}
