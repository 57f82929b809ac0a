namespace Telbezo.Data.Cqrs.SubjectDatas;

// The Cqrs role of protos/cqrs/subjectdatas/subjectdatas.proto.

public sealed partial class SubjectDataUniquesQuery : IQueryMany<IdWithText>
{
    /// <summary>
    /// Lets an initializer fill the repeated fields too, e.g. the subject ids.
    /// </summary>
    public SubjectDataUniquesQuery With(Action<SubjectDataUniquesQuery> change)
    {
        change?.Invoke(this);
        return this;
    }
}
