/*
 * CreatMeetingInfo holds the settings for a new meeting. Ser writes every field into the given
 * JsonData under a key spelled like the field, then returns that same object so the call can be
 * chained. CreatMeetingInfoResPo reads back only "conference_id" from the reply.
 */
using LitJson;
using GameNetClient;
namespace RenbeVik
{
    public class CreatMeetingInfo
    {
        /// <summary>
        /// The fields from name through options_audio have no initializer: the ints start at 0 and
        /// name starts null. Ser writes them all whether set or not, so set them before
        /// serializing.
        /// </summary>
        public string name;
        public int host_video;
        public int host_audio;
        public int participant_video;
        public int options_audio;
        public int conf_lock = 0;
        public int prompt = 0;
        public int cloud_record = 0;
        public int local_record = 0;
        public int mode = 0;
        /// <summary>
        /// if_appoint is the only flag that defaults to 1; all the other if_ flags default to 0.
        /// </summary>
        public int if_appoint = 1;
        public string begin_time;
        /// <summary>
        /// 3*60*60 = 10800.
        /// </summary>
        public int duration = 3*60*60;
        public int if_member = 0;
        public int if_begin_join = 0;
        public int if_before_host = 0;
        public int if_watermark = 0;
        public int if_wait = 0;
        public int if_replay = 0;
        /// <summary>
        /// Ser adds keys to the caller's jsonData rather than building a new object, so any keys
        /// already present are kept alongside these.
        /// </summary>
        public JsonData Ser(JsonData jsonData)
        {
            JsonHelper.WriteBaseType(jsonData, "name",this.name);
            JsonHelper.WriteBaseType(jsonData, "host_video",this.host_video);
            JsonHelper.WriteBaseType(jsonData, "host_audio",this.host_audio);
            JsonHelper.WriteBaseType(jsonData, "participant_video",this.participant_video);
            JsonHelper.WriteBaseType(jsonData, "options_audio",this.options_audio);
            JsonHelper.WriteBaseType(jsonData, "conf_lock",this.conf_lock);
            JsonHelper.WriteBaseType(jsonData, "prompt",this.prompt);
            JsonHelper.WriteBaseType(jsonData, "cloud_record",this.cloud_record);
            JsonHelper.WriteBaseType(jsonData, "local_record",this.local_record);
            JsonHelper.WriteBaseType(jsonData, "mode",this.mode);
            JsonHelper.WriteBaseType(jsonData, "if_appoint",this.if_appoint);
            JsonHelper.WriteBaseType(jsonData, "begin_time",this.begin_time);
            JsonHelper.WriteBaseType(jsonData, "duration",this.duration);
            JsonHelper.WriteBaseType(jsonData, "if_member",this.if_member);
            JsonHelper.WriteBaseType(jsonData, "if_begin_join",this.if_begin_join);
            JsonHelper.WriteBaseType(jsonData, "if_before_host",this.if_before_host);
            JsonHelper.WriteBaseType(jsonData, "if_watermark",this.if_watermark);
            JsonHelper.WriteBaseType(jsonData, "if_wait",this.if_wait);
            JsonHelper.WriteBaseType(jsonData, "if_replay",this.if_replay);
            return jsonData;
        }
    }

    public class CreatMeetingInfoResPo
    {
        public string conference_id;

        /// <summary>
        /// Keys other than "conference_id" in the reply are ignored.
        /// </summary>
        public void DeSer(JsonData jsonData)
        {
            conference_id = JsonHelper.ReadBaseType<string>(jsonData, "conference_id");
        }
    }
}
