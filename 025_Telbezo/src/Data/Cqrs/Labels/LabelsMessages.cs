namespace Telbezo.Data.Cqrs.Labels;

// The Cqrs roles of the label messages (protos/cqrs/labels/labels.proto) and the constructors the
// callers use (labels: the selected labels as one text; branchId and from may be null).

public sealed partial class GetLabelNames : IQueryMany<string> { }

public sealed partial class GetLabelNameAndBadges : IQueryMany<TextTuple> { }

public sealed partial class SetLabelIsHidden : ICmd { }

public sealed partial class SetLabelBadge : ICmd { }

public sealed partial class AddLabelName : ICmd { }

public sealed partial class FindEntriesQuery : IQueryMany<IdWithText>
{
    public FindEntriesQuery(int labelType, string? labels, Uid? branchId, int take) : this()
    {
        LabelType = labelType;
        Labels = labels ?? string.Empty;
        BranchId = branchId;
        Take = take;
    }
}

public sealed partial class FindLabelWeightsQuery : IQueryMany<LabelWeight>
{
    public FindLabelWeightsQuery(int labelType, string? labels, Uid? branchId) : this()
    {
        LabelType = labelType;
        Labels = labels ?? string.Empty;
        BranchId = branchId;
    }
}
