/*
 * Builds a password-setting command for one subject, turning a null subject or password into an
 * empty string.
 */
using System.Diagnostics;
using Telbezo.Common;

namespace Telbezo.Data.Cqrs.Identity;

public sealed partial class SetPasswordCommand : ICmd
{
    public SetPasswordCommand(string subject, string password)
        : this()
    {
        Subject = subject ?? string.Empty;
        Password = password ?? string.Empty;
    }
}
