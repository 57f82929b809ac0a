/*
 * Creates a query for one subject's claims, carrying any given claim types in ClaimTypes.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Telbezo.Common;

namespace Telbezo.Data.Cqrs.Identity;

public sealed partial class GetClaimsQuery : IQueryMany<TextTuple>
{
    public GetClaimsQuery(string subject, string[] claimTypes)
        : this()
    {
        Subject = subject ?? string.Empty;
        // A null array adds no claim types.
        if (claimTypes is not null)
            ClaimTypes.AddRange(claimTypes);
    }
}
