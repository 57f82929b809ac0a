using System.Linq.Expressions;
using Google.Protobuf;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Store;

namespace Telbezo.Data.Cqrs.DataObjects;

/// <summary>
/// Builds the filter of a data object query; ids travel as comma-separated Guids.
/// </summary>
public class DataObjectQueryPredicateParameterBuilder
{
    private readonly DataObjectQueryPredicateParameter _p = new();

    public DataObjectQueryPredicateParameterBuilder SetDataObjectInfo<T>() where T : IDataObject
    {
        _p.DoInfo = DataObjectInfo.FromType(typeof(T));
        return this;
    }

    public DataObjectQueryPredicateParameterBuilder SetSubjectId(Uid subjectId)
    {
        _p.SubjectIds = subjectId.ToGuidString();
        return this;
    }

    public DataObjectQueryPredicateParameterBuilder SetSubjectIds(IEnumerable<Uid> subjectIds)
    {
        _p.SubjectIds = string.Join(",", (subjectIds ?? []).Select(x => x.ToGuidString()));
        return this;
    }

    /// <summary>
    /// Objects whose period touches from..to; null leaves that end open.
    /// </summary>
    public DataObjectQueryPredicateParameterBuilder SetPeriod(LocalDate from, LocalDate to)
    {
        _p.From = from;
        _p.To = to;
        return this;
    }

    public DataObjectQueryPredicateParameterBuilder SetOwnerId(Uid ownerId)
    {
        _p.OwnerIds = ownerId.ToGuidString();
        return this;
    }

    public DataObjectQueryPredicateParameterBuilder SetId(Uid id) => SetIds([id]);

    public DataObjectQueryPredicateParameterBuilder SetIds(IEnumerable<Uid> ids)
    {
        _p.Ids = string.Join(",", ids.Select(x => x.ToGuidString()));
        return this;
    }

    /// <summary>
    /// Comma-separated labels.
    /// </summary>
    public DataObjectQueryPredicateParameterBuilder SetLabels(string labels) => SetLabels(labels.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries));

    public DataObjectQueryPredicateParameterBuilder SetLabels(IEnumerable<string> labels)
    {
        _p.Labels.Clear();
        _p.Labels.AddRange(labels);
        return this;
    }

    /// <summary>
    /// A condition on the stored subject texts, sent as the text of its body with the captured
    /// values put in (e.g. "(st.LastChanged > 2024-05-01)").
    /// </summary>
    public DataObjectQueryPredicateParameterBuilder SetPredicate(Expression<Func<ISubjectText, bool>> predicate)
    {
        _p.Where = new CapturedValues().Visit(predicate.Body).ToString();
        return this;
    }

    private sealed class CapturedValues : ExpressionVisitor
    {
        protected override Expression VisitMember(MemberExpression node) =>
            node.Expression is null or ConstantExpression
                ? Expression.Constant(Expression.Lambda(node).Compile().DynamicInvoke(), node.Type)
                : base.VisitMember(node);
    }

    public DataObjectQueryPredicateParameter Build() => _p.Clone();
}

/// <summary>
/// Builds what a data object query returns instead of the objects: the text of the selected
/// member path of the stored subject text (e.g. "Id").
/// </summary>
public class DataObjectQuerySelectParameterBuilder
{
    private readonly DataObjectQuerySelectParameter _p = new();

    public DataObjectQuerySelectParameterBuilder SetSelect<T>(Expression<Func<ISubjectText, T>> select)
    {
        _p.Select = select.Body.ToString()[(select.Parameters[0].Name!.Length + 1)..];
        return this;
    }

    public DataObjectQuerySelectParameter Build() => _p.Clone();
}

public sealed partial class DataObjectQuery : IQuery
{
    public DataObjectQuery(DataObjectQueryPredicateParameter where) : this()
    {
        Where = where;
    }

    public DataObjectQuery(DataObjectQueryPredicateParameter where, DataObjectQuerySelectParameter select) : this(where)
    {
        Select = select;
    }

    public DataObjectQuery(DataObjectQueryPredicateParameter where, DataObjectQuerySelectParameter select, bool distinct) : this(where, select)
    {
        Distinct = distinct;
    }
}

/// <summary>
/// The date of the latest data object of the kind before a date.
/// </summary>
public sealed partial class DataObjectPreviousDateQuery : IQuery<LocalDate>
{
}

/// <summary>
/// The dates on which data objects of the kind changed (008 SigningHistoryDataProvider).
/// </summary>
public sealed partial class DataObjectChangedDateQuery : IQueryMany<DataObjectChangedDateQueryResponse>
{
}

public sealed partial class DataObjectManipulationsTransactionCommand : ICmd
{
    public DataObjectManipulationsTransactionCommand(params DataObjectManipulationCommand[] manipulations) : this()
    {
        Manipulations.AddRange(manipulations);
    }

    public void Add(DataObjectDeleteCommand delete) => Manipulations.Add(new DataObjectManipulationCommand { Delete = delete });
}

public sealed partial class DataObjectChangeCommand
{
    /// <summary>
    /// A change that stores the data object as it is now, dated now.
    /// </summary>
    public static DataObjectManipulationCommand Create(IDataObject data) => new()
    {
        Change = new DataObjectChangeCommand
        {
            DoInfo = DataObjectInfo.FromType(data.GetType()),
            EntryAt = new LocalDate(DateTime.Now),
            Value = data.ToByteString(),
        },
    };
}
