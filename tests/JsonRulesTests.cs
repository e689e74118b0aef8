/*
 * Checks how the model classes read LitJson data with DeSer or DeSerialize and write it with Ser:
 * nested objects and arrays, missing or null keys, and the exact fields requests emit. Each test
 * parses a literal with JsonMapper.ToObject and inspects what the class filled.
 */
using LitJson;
using RenbeVik;
using Xunit;

public class JsonRulesTests
{
    [Fact]
    public void LoginResponseReadsNestedUserInfo()
    {
        var login = new LoginMeetingInfo();
        // The nested user_info object must become a typed object, not stay raw JSON.
        login.DeSer(JsonMapper.ToObject("{\"token\":\"t1\",\"meeting_url\":\"u\",\"user_info\":{\"uid\":\"42\"}}"));
        Assert.Equal("t1", login.token);
        Assert.Equal("42", login.user_info.uid);
    }

    [Fact]
    public void ListsReadTheirArrays()
    {
        var conferences = new UserConferenceInfoList();
        conferences.DeSerialize(JsonMapper.ToObject("{\"count\":\"2\",\"items\":[{\"conference_id\":\"7\",\"name\":\"A\"},{\"conference_id\":\"8\",\"name\":\"B\"}]}"));
        Assert.Equal("2", conferences.count);
        Assert.Equal("8", conferences.ConferenceInfoList[1].conference_id);
        Assert.Equal("B", conferences.ConferenceInfoList[1].name);

        var members = new ConferenceMemberListInfo();
        // The second member has no extension, so it must stay null rather than become an empty
        // object.
        members.DeSerialize(JsonMapper.ToObject("{\"user_list\":[{\"uid\":\"1\",\"user_id\":\"u1\",\"account_type\":\"uc\",\"nick_name\":\"Ann\",\"extension\":{\"tag\":\"host\"}},{\"uid\":\"2\",\"nick_name\":\"Bob\"}]}"));
        Assert.Equal("u1", members.user_list[0].user_id);
        Assert.Equal("host", members.user_list[0].extension.tag);
        Assert.Equal("Bob", members.user_list[1].nick_name);
        Assert.Null(members.user_list[1].extension);
    }

    [Fact]
    public void MissingOrNullKeysReadAsDefault()
    {
        var joined = new JoinMeetingInfoResPo();
        // A null name and a missing token both read as null, while the string "3" is converted to
        // the integer 3.
        joined.DeSer(JsonMapper.ToObject("{\"name\":null,\"conference_status\":\"3\"}"));
        Assert.Null(joined.name);
        Assert.Null(joined.token);
        Assert.Equal(3, joined.conference_status);

        var conferences = new UserConferenceInfoList();
        // An empty object leaves the list null, not empty.
        conferences.DeSerialize(JsonMapper.ToObject("{}"));
        Assert.Null(conferences.ConferenceInfoList);
    }

    [Fact]
    public void RequestsWriteTheirFields()
    {
        // Only name and begin_time are set, so if_appoint, duration and the 19-key count pin the
        // defaults Ser writes for everything else.
        var created = JsonMapper.ToObject(new CreatMeetingInfo { name = "Weekly", begin_time = "2026-12-13T10:00:00.000+0800" }.Ser(new JsonData()).ToJson());
        Assert.Equal("Weekly", (string)created["name"]);
        Assert.Equal(1, (int)created["if_appoint"]);
        Assert.Equal(10800, (int)created["duration"]);
        Assert.Equal(19, created.Count);

        var joined = JsonMapper.ToObject(new JoinMeetingInfo { nick_name = "Ann" }.Ser(new JsonData()).ToJson());
        // Comparing the exact string pins the key order and shows an unset from_device_detail is
        // written as null.
        Assert.Equal("{\"plat\":\"pc\",\"from_device_detail\":null,\"nick_name\":\"Ann\",\"if_v4\":1}", joined.ToJson());
    }
}
