/*
 * Fluent builder of a LINQ expression predicate over subject texts. Each Consider method takes one
 * criterion (query parameters, a where string, a period, subject, owner or record ids, or a data
 * object type) and returns the builder; Build yields the expression.
 */
using System.Linq.Expressions;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject.Store;

namespace Telbezo.Data.Read
{
    public interface ISubjectTextPredicateBuilder<T> where T : ISubjectText
    {
        Expression<Func<T, bool>> Build();

        ISubjectTextPredicateBuilder<T> Consider(DataObjectQueryPredicateParameter parameter);

        ISubjectTextPredicateBuilder<T> ConsiderWhere(string where);

        ISubjectTextPredicateBuilder<T> ConsiderPeriod(LocalDate from, LocalDate to);

        ISubjectTextPredicateBuilder<T> ConsiderSubjectIds(IEnumerable<Uid> ids);

        ISubjectTextPredicateBuilder<T> ConsiderOwnerIds(IEnumerable<Uid> ids);

        ISubjectTextPredicateBuilder<T> ConsiderDataObjectInfo(DataObjectInfo doInfo);
        ISubjectTextPredicateBuilder<T> ConsiderIds(IEnumerable<Uid> ids);
    }
}
