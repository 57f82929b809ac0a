/*
 * Builds a permission flag set from a claims principal. A missing or unparsable "subjectid" claim
 * yields PolicyResult.Empty; otherwise flags are ORed in from the subject id, the "role" claims
 * and the "feature" claims, and a final step can remove the Admin bits.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Telbezo.Common.Policy;
using Telbezo.Common.Session;

namespace Telbezo.Data.Policy;

public class TdPolicy : IPolicy
{
    public Task<PolicyResult> Evaluate(ClaimsPrincipal user)
    {
        var result = Permissions.None;

        var subjectId = Guid.TryParse(user.FindFirst("subjectid")?.Value, out var gSubjectId)
            ? gSubjectId
            : Guid.Empty;

        if (subjectId == Guid.Empty)
        {
            return Task.FromResult(PolicyResult.Empty);
        }

        // One seeded subject id from InitialSeedHelper gets Permissions.ALL before the role checks
        // run.
        if (subjectId == InitialSeedHelper.SubjectIdDaniel)
        {
            result |= Permissions.ALL;
        }

        var roles = user.Claims.Where(x => x.Type == "role").Select(x => x.Value).ToArray();
        var features = user.Claims.Where(x => x.Type == "feature").Select(x => x.Value).ToArray();

        result |= Permissions.Login;

        if (!roles.Contains("Verwaltung"))
        {
            result |= Permissions.Care;
        }

        // Tests the accumulated flags rather than the role, so Care from any earlier step also
        // adds Doc and Org.
        if ((result & Permissions.Care) == Permissions.Care)
        {
            result |= Permissions.Doc;
            result |= Permissions.Org;
        }

        if (features.Contains("Vmgr"))
        {
            result |= Permissions.Coordination;
        }

        if (features.Contains("Delegation"))
        {
            result |= Permissions.Delegation;
        }

        // Runs last, so no later step can restore the Admin bits, including any that came from
        // ALL.
        if (roles.Contains("Auszubildend"))
        {
            result = result & ~Permissions.Admin;
        }

        return Task.FromResult(new PolicyResult(result));
    }
}
