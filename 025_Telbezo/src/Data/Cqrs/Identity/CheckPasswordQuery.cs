namespace Telbezo.Data.Cqrs.Identity;

/// <summary>
/// Whether the password is the signed-in user's (031 AskUserForAuthenticationComponent).
/// </summary>
public sealed partial class CheckPasswordQuery : IQuery<bool>;
