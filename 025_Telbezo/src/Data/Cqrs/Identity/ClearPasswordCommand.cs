namespace Telbezo.Data.Cqrs.Identity;

// The Cqrs role of ClearPasswordCommand (protos/cqrs/identity/identity.proto).
public sealed partial class ClearPasswordCommand : ICmd
{
    public ClearPasswordCommand(string subject)
        : this()
    {
        Subject = subject ?? string.Empty;
    }
}
