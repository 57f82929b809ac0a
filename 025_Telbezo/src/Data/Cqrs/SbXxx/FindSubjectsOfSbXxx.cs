/*
 * Query for many Uid results, scoped to one branch id given as Uid or Guid.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Cqrs.SbXxx;

public partial class FindSubjectsOfSbXxx : IQueryMany<Uid>
{
    public FindSubjectsOfSbXxx(Uid branchId) => BranchId = branchId;

    /// <summary>
    /// Converts the Guid with ToUidEx, then sets BranchId through the Uid constructor.
    /// </summary>
    public FindSubjectsOfSbXxx(Guid branchId) : this(branchId.ToUidEx()) { }
};
