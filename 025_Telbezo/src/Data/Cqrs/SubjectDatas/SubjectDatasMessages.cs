namespace Telbezo.Data.Cqrs.SubjectDatas;

// The Cqrs role of protos/cqrs/subjectdatas/subjectdatas.proto.

public sealed partial class SubjectDataUniquesQuery : IQueryMany<IdWithText> { }
