/*
 * Collects the options for a PDF report about the currently selected client, and Resolve turns
 * them into a ClientDataPdfQuery. The Show flags pick the report sections. Option chooses between
 * a span of weeks counted back from today (1) and the explicit From and To dates (2). While the
 * screen is active, it holds a subscription to "current_client" through the mediator; deactivation
 * and Dispose drop it. Without a current client, Resolve yields no query.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.XPdfReport;

namespace Telbezo.Module.Administration.PdfReport;

public class ClientDataPdfReportProvider : Screen, IPdfReportProvider<IPdfQuery>, IDisposable
{
    private readonly ICurrentEntityMediator _mediator;
    private ICurrent<Uid> _currentSubject;
    private readonly ISystemClock _systemClock;
    private bool _showReports;
    private bool _showJournalEntries;
    private bool _showAbsences;

    /// <summary>
    /// The default range of the last seven days matches what the Span setter computes for the
    /// default span of one week.
    /// </summary>
    private DateTime _from = DateTime.Today.AddDays(-7);
    private DateTime _to = DateTime.Today;

    /// <summary>
    /// 1 selects the week span counted from today, and 2 selects the From and To dates.
    /// </summary>
    private int _option = 1;
    private int? _span = 1;
    private bool _showPersonenstammblatt = true;
    private bool _showMasterdata = true;
    private bool _showPlan = true;
    private bool _showTasks = true;

    public ClientDataPdfReportProvider(ICurrentEntityMediator mediator, ISystemClock systemClock)
    {
        _mediator = mediator;
        _systemClock = systemClock;
    }

    public bool ShowPersonenstammblatt
    {
        get => _showPersonenstammblatt;
        set
        {
            _showPersonenstammblatt = value;
            NotifyOfPropertyChange(() => ShowPersonenstammblatt);
        }
    }

    public bool ShowMasterdata
    {
        get => _showMasterdata;
        set
        {
            _showMasterdata = value;
            NotifyOfPropertyChange(() => ShowMasterdata);
        }
    }

    public bool ShowAbsences
    {
        get => _showAbsences;
        set
        {
            _showAbsences = value;
            NotifyOfPropertyChange(() => ShowAbsences);
        }
    }

    public bool ShowPlan
    {
        get => _showPlan;
        set
        {
            _showPlan = value;
            NotifyOfPropertyChange(() => ShowPlan);
        }
    }

    public bool ShowTasks
    {
        get => _showTasks;
        set
        {
            _showTasks = value;
            NotifyOfPropertyChange(() => ShowTasks);
        }
    }

    public bool ShowReports
    {
        get => _showReports;
        set
        {
            _showReports = value;
            NotifyOfPropertyChange(() => ShowReports);
        }
    }

    public bool ShowJournalEntries
    {
        get => _showJournalEntries;
        set
        {
            _showJournalEntries = value;
            NotifyOfPropertyChange(() => ShowJournalEntries);
        }
    }

    public int? Span
    {
        // A stored 0 reads as null, so no span is shown.
        get => _span == 0 ? null : _span;
        set
        {
            _span = value;
            // From is set to To minus seven days per week: Span 2 gives From equal to To minus 14
            // days, and a null span gives From equal to To.
            From = To.AddDays(-7 * _span ?? 0);

            NotifyOfPropertyChange(() => Span);
        }
    }

    public int Option
    {
        get => _option;
        set
        {
            // Notices go out only on a real change, and both IsOption flags are re-announced
            // because they are derived from Option.
            if (_option != value)
            {
                _option = value;
                NotifyOfPropertyChange(() => Option);
                NotifyOfPropertyChange(() => IsOption1);
                NotifyOfPropertyChange(() => IsOption2);
            }
        }
    }

    public bool IsOption1
    {
        get => Option == 1;
        // The assigned value is ignored: any write, true or false, selects option 1.
        set => Option = 1;
    }

    public bool IsOption2
    {
        get => Option == 2;
        set => Option = 2;
    }

    public DateTime From
    {
        get => _from;
        set
        {
            _from = value;
            NotifyOfPropertyChange(() => From);
        }
    }

    public DateTime To
    {
        get => _to;
        set
        {
            _to = value;
            NotifyOfPropertyChange(() => To);
        }
    }

    public Task<IPdfQuery> Resolve()
    {
        // Without a current client, the method returns null itself rather than a completed task.
        if (_currentSubject == null || _currentSubject.Current == null)
        {
            return null;
        }

        var qry = new ClientDataPdfQuery
        {
            AdminMasterdata = ShowMasterdata,
            Absences = ShowAbsences,
            CareMasterdata = ShowPersonenstammblatt,
            CareReports = ShowReports,
            CareJournalEntries = ShowJournalEntries,
            CarePlan = ShowPlan,
            CareTasks = ShowTasks
        };
        // Option 1 ignores From and To. The range ends at the end of today and starts today, or,
        // with a span above zero, at the first date of this week moved back seven days per week.
        // Example: Span 2 starts 14 days before the first date of the current week.
        if (IsOption1)
        {
            qry.From = _systemClock.LdToday();
            if (_span > 0)
            {
                qry.From = qry.From.FirstDateOfWeek().AddDays(-7 * _span ?? 1);
            }

            qry.To = _systemClock.LdToday().DayEndDate();
        }
        else
        {
            // Option 2 widens the chosen dates to the start of From's day and the end of To's day.
            qry.From = From.ToLocalDateEx().DayStartDate();
            qry.To = To.ToLocalDateEx().DayEndDate();
        }

        // Only the current client goes into the report.
        qry.SubjectIds.Add(_currentSubject.Current);

        return Task.FromResult<IPdfQuery>(qry);
    }

    protected override Task OnActivateAsync(CancellationToken cancellationToken)
    {
        // Subscribes only when no subscription is held; the returned holder supplies Current to
        // Resolve.
        if (_currentSubject == null)
        {
            _currentSubject = _mediator.Subscribe<Uid>(this, "current_client");
        }

        return Task.CompletedTask;
    }

    protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
    {
        _mediator.UnSubscribeAll(this);
        // Clearing the field lets the next activation subscribe again.
        _currentSubject = null;
        return Task.CompletedTask;
    }

    public void Dispose()
    {
        _mediator.UnSubscribeAll(this);
        GC.SuppressFinalize(this);
    }
}
