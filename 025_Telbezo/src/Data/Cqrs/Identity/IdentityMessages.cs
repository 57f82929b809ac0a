namespace Telbezo.Data.Cqrs.Identity;

/// <summary>
/// Whether the password is the signed-in user's (031 AskUserForAuthenticationComponent).
/// </summary>
public sealed partial class CheckPasswordQuery : IQuery<bool>;

/// <summary>
/// One claim (name, username ...) of an identity.
/// </summary>
public sealed partial class GetClaimQuery : IQuery<string>
{
    public GetClaimQuery(string subject, string claimType) : this()
    {
        Subject = subject ?? string.Empty;
        ClaimType = claimType ?? string.Empty;
    }
}

public sealed partial class ClearPasswordCommand : ICmd
{
    public ClearPasswordCommand(string subject) : this() => Subject = subject ?? string.Empty;
}

public sealed partial class SetUsernameCommand : ICmd
{
    public SetUsernameCommand(string subject, string username) : this()
    {
        Subject = subject ?? string.Empty;
        Username = username ?? string.Empty;
    }
}
