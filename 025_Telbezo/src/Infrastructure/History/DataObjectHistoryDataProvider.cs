/*
 * Two generic history providers read change points for data objects of type T through a data
 * object access built on the query engine. The base class turns those points into grouped change
 * entries. Both providers report the type name of T as their only scope kind.
 */
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Read;

namespace Telbezo.Infrastructure.History;

public class DataObjectHistoryDataProvider<T> : HistoryDataProviderBase where T : IDataObject
{
    private readonly IDataObjectAccess _doa;

    public DataObjectHistoryDataProvider(ICmdQryEngine cmdQryEngine, IInformationProviderFactory informationProviderFactory)
        : base(informationProviderFactory)
    {
        _doa = new DataObjectAccess(cmdQryEngine);
    }

    public override string Name => "Verlauf";

    public override string[] GetScopeKinds()
    {
        return [typeof(T).Name];
    }

    protected override async Task<HistoryPoint[]> GetHistoryPoints(Uid id)
    {
        // Requests the history repository with LocalDate.MinValue as its date argument, then
        // narrows the query to the single object with the given id.
        var repo = _doa.GetDataObjectHistoryRepository<T>(LocalDate.MinValue);
        var pap = new DataObjectQueryPredicateParameterBuilder();
        pap.SetId(id);
        var predp = pap.Build();
        return await repo.GetHistoryPoints(predp);
    }
}

public class DataObjectHistoryDataProvider2<T> : HistoryDataProviderBase where T : IDataObject
{
    private readonly IDataObjectAccess _doa;

    public DataObjectHistoryDataProvider2(ICmdQryEngine cmdQryEngine, IInformationProviderFactory informationProviderFactory)
        : base(informationProviderFactory)
    {
        _doa = new DataObjectAccess(cmdQryEngine);
    }

    public override string Name => "Verlauf";

    public LocalDate From { get; set; }

    public override string[] GetScopeKinds()
    {
        return [typeof(T).Name];
    }

    protected override async Task<HistoryPoint[]> GetHistoryPoints(Uid id)
    {
        var repo = _doa.GetDataObjectHistoryRepository<T>();
        // Unlike the first provider, the predicate selects objects of type T over a period from
        // two months before today to the end of today. The From property is passed separately as a
        // date range.
        var predp = new DataObjectQueryPredicateParameterBuilder()
            .SetDataObjectInfo<T>()
            .SetPeriod(LocalDate.Today.AddMonths(-2), LocalDate.Today.DayEndDate())
            .Build();
        return await repo.GetHistoryPoints(predp, new DateRange (From));
    }
}
