using System.Collections.Generic;
using System.Linq.Expressions;
using Generator.Equals;
using Telbezo.Data.Collections.SubjectIndexes;
using Telbezo.Utils;


namespace Telbezo.Data.Cqrs.SubjectIndexes
{
    [Equatable, ProtoMessage]
    [ExtendsObject(typeof(IQueryMany<IdWithText>))]
    public partial record FindFirstIndexQuery(string IndexType, bool Ascending, bool IsInteger)
    {
        // *** Shared part ***
    }

    [Equatable, ProtoMessage]
    [ExtendsObject(typeof(IQueryMany<string>))]
    public partial record FindIndexBySubjectQuery([ProtoMember(2)] string IndexType, [ProtoMember(1)] Uid SubjectId)
    {
        // *** Shared part ***
    }

    [Equatable, ProtoMessage]
    [ExtendsObject(typeof(IQueryMany<IdWithText>))]
    public partial record FindIndexesBySubjectsQuery([ProtoMember(2)] string IndexType, [ProtoMember(1)] IEnumerable<Uid> subjectids)
    {
        // *** Shared part ***
    }
}
