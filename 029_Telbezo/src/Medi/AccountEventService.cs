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
        // Handlers are started but not awaited, so their tasks and exceptions are not observed
        // here.
        LoginSuceeded?.Invoke(this, args);
        return Task.CompletedTask;
    }
}
