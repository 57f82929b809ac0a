/*
 * Represents a failed login as a LoginResult holding a read-only message from its constructor.
 */
namespace Telbezo.Identity.Login;
public class FailedLoginResult(string message) : LoginResult {
    public string Message { get; } = message;
}
