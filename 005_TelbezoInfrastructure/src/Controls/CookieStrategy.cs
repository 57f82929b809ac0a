/*
 * Holds one URL and cookie value pair, which Set replaces together and the properties read back.
 */
namespace Telbezo.Infrastructure.Controls
{
    public class CookieStrategy
    {
        private string _cookie;
        private string _url;

        public string Url => _url;
        public string Cookie => _cookie;

        public void Set(string url, string cookie) => (_cookie, _url) = (cookie, url);
    }
}
