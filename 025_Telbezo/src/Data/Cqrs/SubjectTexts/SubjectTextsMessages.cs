namespace Telbezo.Data.Cqrs.SubjectTexts;

// The Cqrs roles of protos/cqrs/subjecttexts/subjecttexts.proto.

/// <summary>Answers the stored subject texts (with their versions) the predicate selects.</summary>
public sealed partial class SubjectTextsQuery : IQueryMany<Telbezo.Data.DataObject.Store.SubjectText> { }

public sealed partial class UpdateDataInfoQuery : IQueryMany<UpdateDataInfoResult>
{
    public UpdateDataInfoQuery(LocalDate from) : this()
    {
        From = from;
    }
}
