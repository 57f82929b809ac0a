namespace Telbezo.Data.Cqrs.Identity;

// The Cqrs role of GetClaimQuery (protos/cqrs/identity/identity.proto): one claim of an identity,
// answered with its value as text.
public sealed partial class GetClaimQuery : IQuery<string>
{
    public GetClaimQuery(string subject, string claimType)
        : this()
    {
        // Protobuf string fields reject null, so null arguments become empty strings.
        Subject = subject ?? string.Empty;
        ClaimType = claimType ?? string.Empty;
    }
}
