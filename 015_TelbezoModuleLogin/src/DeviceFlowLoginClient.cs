using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Telbezo.Module.Login;

/// <summary>
/// Confirms a device's login code on the identity server (connect/verify) in the name of the user
/// signed in here: the "idsrv" cookie of this client's browser session goes along.
/// </summary>
public class DeviceFlowLoginClient : IDisposable
{
    private readonly HttpClient _client;

    public DeviceFlowLoginClient(string url, string cookie)
    {
        var handler = new HttpClientHandler { CookieContainer = new CookieContainer() };
        var baseAddress = new Uri(url ?? IdentityInfoProvider.DefaultAddress);
        if (!string.IsNullOrEmpty(cookie))
        {
            handler.CookieContainer.Add(baseAddress, new Cookie("idsrv", cookie));
        }

        _client = new HttpClient(handler) { BaseAddress = baseAddress };
    }

    /// <summary>
    /// True when the server accepted the code.
    /// </summary>
    public async Task<bool> Login(string code)
    {
        try
        {
            var response = await _client.PostAsync("connect/verify",
                new FormUrlEncodedContent(new Dictionary<string, string> { ["user_code"] = code }));
            return response.IsSuccessStatusCode;
        }
        catch (HttpRequestException ex)
        {
            Serilog.Log.Error(ex, "device code login");
            return false;
        }
    }

    public void Dispose() => _client.Dispose();
}

/// <summary>
/// The short codes ('#' and three characters) of the same confirmation.
/// </summary>
public class DeviceFlowLoginClient2(string url, string cookie) : DeviceFlowLoginClient(url, cookie);
