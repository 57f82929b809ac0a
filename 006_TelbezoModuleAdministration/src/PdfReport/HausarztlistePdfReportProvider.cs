/*
 * Holds the filter and layout choices for a list report over the current branch and turns them
 * into a HausarztlistePdfQuery. Resolve needs a current branch; without one, it returns a
 * completed task whose result is null.
 */
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Data.Cqrs.SubjectsQuery;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.XPdfReport;

namespace Telbezo.Module.Administration.PdfReport;

public class HausarztlistePdfReportProvider : NotifyPropertyChangedBase, IPdfReportProvider<IPdfQuery>
{
    private readonly ICurrent<Uid> _currentBranch;
    private bool _isFilterEnabled;
    private string _pattern;
    private bool _notDense;
    private bool _withSsn;

    public HausarztlistePdfReportProvider(ICurrent<Uid> currentBranch)
    {
        _currentBranch = currentBranch;
    }

    public bool IsFilterEnabled
    {
        get => _isFilterEnabled;
        set => SetProperty(ref _isFilterEnabled, value, () => IsFilterEnabled);
    }

    public string Pattern
    {
        get => _pattern;
        set => SetProperty(ref _pattern, value, () => Pattern);
    }

    public bool NotDense
    {
        get => _notDense;
        set => SetProperty(ref _notDense, value, () => NotDense);
    }

    public bool WithSsn
    {
        get => _withSsn;
        set => SetProperty(ref _withSsn, value, () => WithSsn);
    }

    public Task<IPdfQuery> Resolve()
    {
        IPdfQuery qry = null;
        if (_currentBranch.Current != null)
        {
            // The pattern is passed only while the filter is enabled and is null otherwise; Dense
            // is the inverse of NotDense, so the default false gives a dense report.
            qry = new HausarztlistePdfQuery
            {
                Query = new HausarztlisteQuery(_currentBranch.Current, IsFilterEnabled ? Pattern : null),
                Dense = !NotDense,
                WithSsn = WithSsn
            };
        }

        return Task.FromResult<IPdfQuery>(qry);
    }
}
