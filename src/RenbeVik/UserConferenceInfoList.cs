/*
 * Reads a user's conference list from LitJson data. The "items" array, not a key named after the
 * field, becomes ConferenceMsgInfo entries, each holding conference_id and name.
 */
using System.Collections.Generic;
using GameNetClient;
using LitJson;

namespace RenbeVik
{
    public class UserConferenceInfoList : MsgBase
    {
        /// <summary>
        /// Kept as the string read from "count", so parse it before any numeric use.
        /// </summary>
        public string count;

        public List<ConferenceMsgInfo> ConferenceInfoList;

        public override void DeSerialize(JsonData json)
        {
            base.DeSerialize(json);

            count = JsonHelper.ReadBaseType<string>(json, "count");
            ConferenceInfoList = JsonHelper.ReadArrayClass<ConferenceMsgInfo>(json, "items");
        }
    }

    public class ConferenceMsgInfo : MsgBase
    {
        public string conference_id;
        public string name;

        public override void DeSerialize(JsonData json)
        {
            base.DeSerialize(json);
            conference_id = JsonHelper.ReadBaseType<string>(json, "conference_id");
            name = JsonHelper.ReadBaseType<string>(json, "name");
        }
    }
}
