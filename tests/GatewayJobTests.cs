using System;
using System.Collections.Generic;
using System.Linq;
using MeetingSystem;
using Xunit;

public class GatewayJobTests : GatewayTest
{
    [Fact]
    public void InitLogsInAfterAFailedLoginThenAnswersFromCache()
    {
        var engine = new RenbeVik.RenbeVik();
        string gateway = Environment.GetEnvironmentVariable("MEETING_GATEWAY");
        // A loopback port with no gateway behind it makes the first Init's login fail, as the
        // assertion requires.
        Environment.SetEnvironmentVariable("MEETING_GATEWAY", "http://127.0.0.1:1");
        bool? failed = null;
        engine.Init(false, (ok, id) => failed = !ok);
        Host.PlayUntil(() => failed != null);
        Assert.True(failed);
        // Restoring the address lets the same engine retry, showing a failed login does not block
        // a later Init.
        Environment.SetEnvironmentVariable("MEETING_GATEWAY", gateway);

        string uid = null;
        engine.Init(false, (ok, id) => uid = ok ? id : "failed");
        Host.PlayUntil(() => uid != null);
        Assert.NotEqual("failed", uid);
        Assert.NotEmpty(uid);

        string cached = null;
        // There is no wait here: the third Init must call back at once from the cached login with
        // the same uid.
        engine.Init(false, (ok, id) => cached = id);
        Assert.Equal(uid, cached);
    }

    [Fact]
    public void CreateMeetingCallsBackWithIdThenRaisesCreated()
    {
        var engine = LoggedIn();
        var seen = new List<string>();
        engine.OnCreatedRoomEvent += () => seen.Add("created");
        engine.CreateMeeting("room", "Weekly", callBack: (ok, id) => seen.Add(ok + " " + id));
        // Two entries are awaited, and their order shows the callback runs before
        // OnCreatedRoomEvent.
        Host.PlayUntil(() => seen.Count == 2);
        Assert.Matches("^True [0-9]+$", seen[0]);
        Assert.Equal("created", seen[1]);
    }

    [Fact]
    public void ConferenceListsHoldJoinedAndAppointed()
    {
        var engine = LoggedIn();
        string first = Create(engine, "First");
        Create(engine, "Second");
        // Only First is joined, yet both meetings this user created appear among the appointed
        // ones.
        Assert.True(Join(engine, first, "Ann"));

        List<UserJoinConferenceInfo> mine = null, appointed = null;
        engine.GetUserconferences(list => mine = list);
        engine.GetUserAppointConferences(list => appointed = list);
        Host.PlayUntil(() => mine != null && appointed != null);
        Assert.Equal(new[] { first + " First" }, mine.Select(c => c.conference_id + " " + c.name));
        Assert.Equal(new[] { "First", "Second" }, appointed.Select(c => c.name));
    }

    [Fact]
    public void MemberListTagsTheHost()
    {
        var host = LoggedIn();
        string id = Create(host, "Standup");
        Assert.True(Join(host, id, "Ann"));
        // Bob joins from a second logged-in engine; only the creator's member entry carries the
        // host tag, and Bob's Ext is empty.
        Assert.True(Join(LoggedIn(), id, "Bob"));

        List<ConferenceMemberInfo> members = null;
        host.GetOnLineConferenceMemberListById(id, list => members = list);
        Host.PlayUntil(() => members != null);
        Assert.Equal(new[] { "Ann host", "Bob " }, members.Select(m => m.NickName + " " + m.Ext));
        Assert.All(members, m => Assert.Equal("uc", m.AccountType));
    }

    [Fact]
    public void JoinOfUnknownRoomFails()
    {
        var engine = LoggedIn();
        bool joined = false;
        engine.OnJoinedRoomEvent += name => joined = true;
        // The test never created this id, so the join must report failure and raise no event.
        Assert.False(Join(engine, "404404", "Ann"));
        Assert.False(joined);
    }
}
