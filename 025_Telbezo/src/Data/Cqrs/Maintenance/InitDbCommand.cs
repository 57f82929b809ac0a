/*
 * Builds a maintenance command from tenant, branch and first-employee values. The Guid overload
 * converts each id and hands off to the Uid constructor, which checks the branch id and replaces
 * null names with empty strings.
 */
using Telbezo.Common;
using Telbezo.Data.Cqrs;

namespace Telbezo.Data.Cqrs.Maintenance;
public partial class InitDbCommand : ICmd
{
    public InitDbCommand(string tenantName, Uid tenantId, Uid branchId, Uid employee0Id, string employee0Identity) : this()
    {
        // The branch id is accepted only when it equals its own branch base id; any other id
        // throws.
        if (branchId.ToGuidEx2().GetBranchBaseId() != branchId.ToGuidEx2())
        {
            throw new ArgumentException("branchId muss BranchBase sein");
        }

        TenantName = tenantName ?? string.Empty;
        TenantId = tenantId;
        BranchId = branchId;       // WICHTIG: kein BranchAspect auflösen!
        Employee0Id = employee0Id;
        Employee0Identity = employee0Identity ?? string.Empty;
    }

    /// <summary>
    /// Each Guid goes through ToUidEx, so both constructors share one validation path.
    /// </summary>
    public InitDbCommand(string tenantName, Guid tenantId, Guid branchId, Guid employee0Id, string employee0Identity)
        : this(
            tenantName,
            tenantId.ToUidEx(),
            branchId.ToUidEx(),
            employee0Id.ToUidEx(),
            employee0Identity
        )
    { }
}
