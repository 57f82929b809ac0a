using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Session;

namespace Telbezo.Module.Login.Authentication;

/// <summary>
/// The check after login before the session runs: the data server must answer. The protocol of
/// this tree carries no server time, so the local clock (systemClock) is only named in the message.
/// </summary>
public class CheckTimeStrategy(ICmdQryEngine cmdQryEngine, ISystemClock systemClock)
{
    public async Task<(bool success, string message)> CheckAsync()
    {
        var result = await cmdQryEngine.QueryAsync(new CheckIsConnectedQuery());
        if (result.IsSuccess)
        {
            return (true, string.Empty);
        }

        return (false, $"Der Server antwortet nicht ({systemClock.LocalNow:dd.MM.yyyy HH:mm}): {result.ErrorMessage}");
    }
}
