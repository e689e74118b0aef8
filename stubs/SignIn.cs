// Stand-in for the sign-in module (PriviZo.Network, PriviZo.Network.Login) and BestHTTP's
// HTTPMethods: nobody is signed in here, so GetLoginData() is null and the login header is built
// from what it is given. Not the real module.
namespace BestHTTP
{
    public enum HTTPMethods { Post }
}

namespace PriviZo.Network
{
    public class NetworkRequest
    {
        public string host;
        public string path;
        public string scheme = "https://";
        public BestHTTP.HTTPMethods method;

        public NetworkRequest(string host, string path, object body, BestHTTP.HTTPMethods method)
        {
            this.host = host;
            this.path = path;
            this.method = method;
        }

        public string url => scheme + host + path;
    }
}

namespace PriviZo.Network.Login
{
    public class LoginData
    {
    }

    public class LoginModule
    {
        public static readonly LoginModule Instance = new LoginModule();

        public LoginData GetLoginData()
        {
            return null;
        }

        public string GetLoginHeader(BestHTTP.HTTPMethods method, string url, string host)
        {
            return $"guest method=\"{method.ToString().ToUpperInvariant()}\",request_uri=\"{url}\",host=\"{host}\"";
        }

        public string GetLoginSHeader(LoginData loginData, BestHTTP.HTTPMethods method, string url, string host)
        {
            return GetLoginHeader(method, url, host);
        }
    }
}
