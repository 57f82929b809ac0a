/*
 * Maps each name constant to three things: the query that fetches its values for a batch of
 * subject ids, the CLR type of those values, and a shared unpacker that turns a query result into
 * id/value pairs. A caller picks a constant, builds a query with GetQueryFactory, runs it and
 * unpacks the result with GetResultUnpacker. GetDataType tells the caller which value type to
 * expect. Both switches handle every constant declared here, and any other string makes them throw
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Standards;
using Telbezo.Data.Cqrs.SubjectDatas;
using Telbezo.Data.Cqrs.Subjects;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Data.InformationProvider
{
    using SubjectAttributeKind = SubjectAttribute;

    /// <summary>
    /// Inside this class the name SubjectAttribute binds to the string constant below, so the enum
    /// type is reached through the SubjectAttributeKind alias.
    /// </summary>
    public static class InformationProviderNames
    {
        /// <summary>
        /// The switches compare these values exactly and case-sensitively, so "Name" does not
        /// select the Name case.
        /// </summary>
        public const string Name = "name";
        public const string Branch = "branch";
        public const string Groups = "groups";
        public const string GroupClient = "groupClient";
        public const string GroupEmployee = "groupEmployee";
        public const string Initial = "initial";
        public const string StandardReason = "standardreason";
        public const string StandardTask = "standardtask";
        public const string StandardReasonSystem = "srs";
        public const string Address = "address";
        public const string SubjectAttribute = "subjectAttribute";
        public const string Birthdate = "birthdate";
        public const string Badge = "badge";

        public const string Labels = "labels";
        public const string SubjectTextInitials = "allinitials";
        public const string TenantType = "tenanttype";
        public const string Ssn = "ssn";

        /// <summary>
        /// Returns a factory rather than a query, so one name can serve many id batches; the lambda
        /// parameter _ is the batch.
        /// </summary>
        public static Func<IEnumerable<Uid>, IQuery> GetQueryFactory(string name)
        {
            switch (name)
            {
                case Initial: return _ => new SubjectInitialQuery(_);
                case Name: return _ => new SubjectNameQuery(_);
                case StandardReason: return _ => new FindStandardTitlesQuery(_);
                case StandardTask: return _ => new FindStandardTaskTitlesQuery(_);
                case Badge: return _ => new SubjectBadgeQuery(_);
                case Labels: return _ => new SubjectLabelsQuery(_);
                case SubjectTextInitials: return _ => new SubjectTextInitialsQuery(_);
                // Address uses the generic data-object query, filtered to Adm.Address objects that
                // belong to the given subjects.
                case Address: return _ => new DataObjectQuery(new DataObjectQueryPredicateParameterBuilder()
                    .SetDataObjectInfo<Adm.Address>()
                    .SetSubjectIds(_)
                    .Build());
                // Birthdate and Ssn build the same query type and differ only in the data entry
                // code; the ids are appended to SubjectIds after construction.
                case Birthdate: return _ => new SubjectDataUniquesQuery
                    { Code = DataEntryCodes.BirthDate }.With(o => o.SubjectIds.AddRange(_));
                // Only one tenant is queried. A null batch passes null, an empty batch passes the
                // default value, and two or more ids make SingleOrDefault throw
                // InvalidOperationException.
                case TenantType: return _ => new TenantTypeQuery(_?.SingleOrDefault());
                case SubjectAttribute: return _ => new SubjectAttributeQuery(_);
                // The three group cases and Branch ignore the id batch; the group cases differ
                // only in the attribute kind.
                case Groups: return _ => new GroupsQuery { SubjectAttribute = SubjectAttributeKind.Group};
                case GroupClient: return _ => new GroupsQuery { SubjectAttribute = SubjectAttributeKind.ClientGroup};
                case GroupEmployee: return _ => new GroupsQuery { SubjectAttribute = SubjectAttributeKind.EmployeeGroup};
                case Branch: return _ => new BranchNameQuery();
                case Ssn: return _ => new SubjectDataUniquesQuery
                    { Code = DataEntryCodes.Ssn }.With(o => o.SubjectIds.AddRange(_));
                case StandardReasonSystem: return _ => new StdReasonLabelsQuery(_);
            }
            throw new NotImplementedException("GetQueryFactory for " + name);
        }

        /// <summary>
        /// The name argument is never read, so every name is unpacked as IIdWithValue&lt;T&gt;
        /// items. A null container yields null rather than an empty sequence.
        /// </summary>
        public static Func<MessageContainer, IEnumerable<KeyValuePair<Uid, T>>> GetResultUnpacker<T>(string name)
        {
            return c  => c?.UnpackMany<IIdWithValue<T>>().Select(x => new KeyValuePair<Uid, T>(x.Id, x.Value))
                .ToArray();
        }

        public static Type GetDataType(string name)
        {
            switch (name)
            {
                case Address:
                    return typeof(Adm.Address);
                case Birthdate:
                    return typeof(LocalDate);
                case Name:
                case Initial:
                case StandardReason:
                case StandardTask:
                case Branch:
                case Labels:
                case Badge:
                case Ssn:
                case SubjectTextInitials:
                case StandardReasonSystem:
                    return typeof(string);
                case Groups:
                case GroupClient:
                case GroupEmployee:
                    return typeof(GroupInfo);
                case TenantType:
                    return typeof(long);
                case SubjectAttribute:
                    // TenantType and SubjectAttribute both report long.
                    return typeof(long);
            }
            throw new NotImplementedException("GetDataType for " + name);
        }
    }
}
