namespace Telbezo.Data.Cqrs.Identity;

// The Cqrs role of SetUsernameCommand (protos/cqrs/identity/identity.proto): a new username of an
// identity, as 001 SetPasswordViewModel sends it.
public sealed partial class SetUsernameCommand : ICmd
{
    public SetUsernameCommand(string subject, string username) : this()
    {
        Subject = subject ?? string.Empty;
        Username = username ?? string.Empty;
    }
}
