using System.Linq;
using System.Security.Claims;

namespace Telbezo.Medi;

/// <summary>
/// Payload for the login event; UserId is 0 when the pfleger_id claim is missing or not numeric.
/// </summary>
public class LoginEventArgs : EventArgs
{
    public int UserId { get; set; }
    public string SessionId { get; set; } = string.Empty;
}

public class AccountEventService()
{
    public delegate Task LoginEventHandler(object sender, LoginEventArgs args);
    public event LoginEventHandler? LoginSuceeded;

    public Task RaiseEventAsync(LoginEventArgs args)
    {
        // Each handler is started and the returned task completes when all of them finish,
        // carrying any exceptions they raise.
        var handlers = LoginSuceeded;
        if (handlers == null)
            return Task.CompletedTask;
        return Task.WhenAll(handlers.GetInvocationList().Cast<LoginEventHandler>().Select(h => h(this, args)));
    }
}
