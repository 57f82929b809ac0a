namespace Telbezo.Data.Cqrs.SubjectTexts;

// The Cqrs roles of protos/cqrs/subjecttexts/subjecttexts.proto.

public sealed partial class SubjectTextsQuery : IQuery { }

public sealed partial class UpdateDataInfoQuery : IQueryMany<UpdateDataInfoResult>
{
    public UpdateDataInfoQuery(LocalDate from) : this()
    {
        From = from;
    }
}
