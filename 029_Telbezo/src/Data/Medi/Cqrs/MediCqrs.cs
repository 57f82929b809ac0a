// The Cqrs roles of the Medi messages (protos/data/cqrs.proto) that no first-commit half gives:
// queries and commands for ICmdQryEngine, results with IsSuccess as in MediQueryResult.
namespace Telbezo.Data.Medi.Cqrs;

public sealed partial class ArztNamenQuery : Telbezo.Data.Cqrs.IQuery { }
public sealed partial class MediQuery : Telbezo.Data.Cqrs.IQuery { }
public sealed partial class StationsQuery : Telbezo.Data.Cqrs.IQuery { }
public sealed partial class MediOrdersQuery : Telbezo.Data.Cqrs.IQuery { }
public sealed partial class MediOrderQuery : Telbezo.Data.Cqrs.IQuery { }
public sealed partial class RequisitionsQuery : Telbezo.Data.Cqrs.IQuery { }
public sealed partial class RequisitionQuery : Telbezo.Data.Cqrs.IQuery { }
public sealed partial class MediIdsArztQuery : Telbezo.Data.Cqrs.IQuery { }

public sealed partial class SetAspCodeCommand : Telbezo.Data.Cqrs.ICmd { }
public sealed partial class SetAspCodeAutoCommand : Telbezo.Data.Cqrs.ICmd { }
public sealed partial class SetBlisterListCommand : Telbezo.Data.Cqrs.ICmd { }
public sealed partial class AddRequisitionCommand : Telbezo.Data.Cqrs.ICmd { }
public sealed partial class ApplyRequisitionsCommand : Telbezo.Data.Cqrs.ICmd { }

public sealed partial class MediOrdersQueryResult : Telbezo.Data.Cqrs.IQueryResult
{
    /// <summary>
    /// A result counts as successful only while ErrorMessage is null or empty; any text at all,
    /// even a space, marks it failed.
    /// </summary>
    public bool IsSuccess => string.IsNullOrEmpty(this.ErrorMessage);
}

public sealed partial class MediOrderQueryResult : Telbezo.Data.Cqrs.IQueryResult
{
    /// <summary>
    /// The single-order result follows the same rule as the order list: no error text means
    /// success.
    /// </summary>
    public bool IsSuccess => string.IsNullOrEmpty(this.ErrorMessage);
}

public sealed partial class RequisitionsResult : Telbezo.Data.Cqrs.IQueryResult
{
    /// <summary>
    /// A requisition list result is successful exactly when it carries no error message.
    /// </summary>
    public bool IsSuccess => string.IsNullOrEmpty(this.ErrorMessage);
}

public sealed partial class RequisitionResult : Telbezo.Data.Cqrs.IQueryResult
{
    /// <summary>
    /// Success again depends only on ErrorMessage being null or empty, not on the result's data.
    /// </summary>
    public bool IsSuccess => string.IsNullOrEmpty(this.ErrorMessage);
}

public sealed partial class MediIdsArztResult : Telbezo.Data.Cqrs.IQueryResult
{
    /// <summary>
    /// A failed lookup of medication ids is known solely by a non-empty ErrorMessage.
    /// </summary>
    public bool IsSuccess => string.IsNullOrEmpty(this.ErrorMessage);
}
