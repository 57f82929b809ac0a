/*
 * Sends a device login code using the URL and cookie held by CookieStrategy, and picks the client
 * by the shape of the code. A four-character code starting with '#' goes to DeviceFlowLoginClient2
 * without the '#'. A six-character code goes to DeviceFlowLoginClient. Anything else is logged and
 * returns false.
 */
using System.Threading.Tasks;
using Telbezo.Infrastructure.Controls;

namespace Telbezo.Module.Login
{
    public class LoginWithDeviceCodeFlowStategy
    {
        private readonly CookieStrategy _cookieStrategy;

        public LoginWithDeviceCodeFlowStategy(CookieStrategy cookieStrategy)
        {
            _cookieStrategy = cookieStrategy;
        }

        public async Task<bool> Login(string code)
        {
            if (string.IsNullOrEmpty(code))
                return false;

            if (code.Length == 4 && code.StartsWith('#'))
            {
                using var client = new DeviceFlowLoginClient2(_cookieStrategy.Url, _cookieStrategy.Cookie);
                // For "#A1B" the client receives "A1B".
                return await client.Login(code.Substring(1, 3));
            }
            else if (code.Length == 6)
            {
                using var client = new DeviceFlowLoginClient(_cookieStrategy.Url, _cookieStrategy.Cookie);
                return await client.Login(code);
            }
            else
            {
                Serilog.Log.Error("Invalid Login Code!");
                return false;
            }
        }
    }


}
