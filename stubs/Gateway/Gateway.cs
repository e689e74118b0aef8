// Stand-in for the conference gateway, a game's server: a small HTTP server on 127.0.0.1 with its
// state in memory, answering the six routes that RenbeVik calls from what it was sent.
// Start: mono Gateway.exe PORT. Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

public class Gateway
{
    private class User
    {
        public string uid, user_id, account_type;
    }

    private class Conference
    {
        public string id, name;
        public int if_appoint, status;
        public User creator;
        public readonly Dictionary<User, string> members = new Dictionary<User, string>();
    }

    private readonly HttpListener listener = new HttpListener();
    private readonly Dictionary<string, User> users = new Dictionary<string, User>();
    private readonly Dictionary<string, Conference> conferences = new Dictionary<string, Conference>();
    private int lastId = 100000;

    public Gateway(int port)
    {
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
    }

    public static void Main(string[] args)
    {
        new Gateway(int.Parse(args[0])).Start();
        Console.WriteLine("gateway listening on 127.0.0.1:" + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            var answer = new JsonData();
            int status;
            try
            {
                status = Answer(context.Request, answer);
            }
            catch (Exception e)
            {
                status = Error(answer, 400, e.Message);
            }
            byte[] body = Encoding.UTF8.GetBytes(answer.ToJson());
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    private int Answer(HttpListenerRequest request, JsonData answer)
    {
        string path = request.Url.AbsolutePath;
        string[] parts = path.Trim('/').Split('/');
        JsonData sent = request.HasEntityBody ? JsonMapper.ToObject(new StreamReader(request.InputStream).ReadToEnd()) : null;
        string post = request.HttpMethod == "POST" ? path : null;
        if (post == "/v2/api/login")
        {
            if (string.IsNullOrEmpty(request.Headers["Authorization"]))
                return Error(answer, 401, "no Authorization");
            var user = new User { uid = Guid.NewGuid().ToString("N"), user_id = (++lastId).ToString(), account_type = (string)sent["type"] };
            string token = Guid.NewGuid().ToString("N");
            users[token] = user;
            answer["token"] = token;
            answer["meeting_url"] = $"http://{request.Url.Authority}/meeting";
            answer["user_info"] = new JsonData();
            answer["user_info"]["uid"] = user.uid;
            return 200;
        }
        if (!users.TryGetValue(request.Headers["nd-meeting-token"] ?? "", out User caller))
            return Error(answer, 401, "unknown nd-meeting-token");
        if (post == "/v2/api/conferences")
        {
            var conference = new Conference { id = (++lastId).ToString(), name = (string)sent["name"], if_appoint = (int)sent["if_appoint"], creator = caller };
            conferences[conference.id] = conference;
            answer["conference_id"] = conference.id;
            return 200;
        }
        if (path == "/v2/api/log/user_conferences")
            return List(answer, conferences.Values.Where(c => c.members.ContainsKey(caller)));
        if (path == "/v2/api/conferences/appoints")
            return List(answer, conferences.Values.Where(c => c.creator == caller && c.if_appoint == 1));
        if (parts.Length == 5 && parts[2] == "conferences")
        {
            if (!conferences.TryGetValue(parts[3], out Conference conference))
                return Error(answer, 404, "unknown conference " + parts[3]);
            if (post != null && parts[4] == "adds")
            {
                conference.members[caller] = (string)sent["nick_name"];
                conference.status = 1;
                answer["tenant_id"] = conference.creator.user_id;
                answer["conference_id"] = conference.id;
                answer["uid"] = caller.uid;
                answer["token"] = Guid.NewGuid().ToString("N");
                answer["name"] = conference.name;
                answer["conference_status"] = conference.status;
                return 200;
            }
            if (parts[4] == "members")
            {
                answer["user_list"] = new JsonData();
                answer["user_list"].SetJsonType(JsonType.Array);
                foreach (var member in conference.members)
                {
                    var item = new JsonData();
                    item["uid"] = member.Key.uid;
                    item["user_id"] = member.Key.user_id;
                    item["account_type"] = member.Key.account_type;
                    item["nick_name"] = member.Value;
                    if (member.Key == conference.creator)
                    {
                        item["extension"] = new JsonData();
                        item["extension"]["tag"] = "host";
                    }
                    answer["user_list"].Add(item);
                }
                return 200;
            }
        }
        return Error(answer, 404, "no route " + request.HttpMethod + " " + path);
    }

    private static int List(JsonData answer, IEnumerable<Conference> found)
    {
        answer["items"] = new JsonData();
        answer["items"].SetJsonType(JsonType.Array);
        foreach (var conference in found)
        {
            var item = new JsonData();
            item["conference_id"] = conference.id;
            item["name"] = conference.name;
            answer["items"].Add(item);
        }
        answer["count"] = answer["items"].Count.ToString();
        return 200;
    }

    private static int Error(JsonData answer, int status, string message)
    {
        answer["message"] = message;
        return status;
    }
}
