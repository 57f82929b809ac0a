/*
 * Debounces typing into a subject search. Each change to the search term restarts a one-shot 200
 * ms timer. When it fires, the query runs through the command/query engine and the component
 * re-renders with the results or a not-found message. The last query and its time are kept so an
 * identical query within 200 ms is skipped. Clicking a result hands its id to the parent as a
 * Guid.
 */
using Microsoft.AspNetCore.Components;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Subjects;
using Timer = System.Timers.Timer;

namespace Telbezo.Server.Components;

public partial class SubjectSearchComponent : ComponentBase {
    private MySubjectSearchQuery? _lastQuery;
    private DateTime _lastQueryTime;
    private string _searchTerm = "";
    private readonly Timer _timer;

    public SubjectSearchComponent() {
        _timer = new Timer {
            AutoReset = false,
            Interval = 200
        };
        // Elapsed is raised on a thread-pool thread, which is why Search re-renders through
        // InvokeAsync.
        _timer.Elapsed += _timer_Elapsed;
    }
        
    [Inject]
    private ICmdQryEngine cmdQryEngine { get; set; }
    
    [Parameter]
    public EventCallback<Guid> OnSubjectSelected { get; set; }
    
    private string SearchTerm {
        get => _searchTerm;
        set {
            _searchTerm = value;
            TriggerSearch();
        }
    }

    private bool IsBusy { get; set; }

    private string Message { get; set; }

    private IdWithText[] Result { get; set; }

    private void TriggerSearch() {
        // Stopping before starting resets the countdown, so only a pause of 200 ms after the last
        // keystroke reaches Search.
        _timer.Stop();
        _timer.Start();
    }

    private async Task Search() {
        var query = new MySubjectSearchQuery {
            Name = SearchTerm,
            SearchAll = true
        };
        // Relies on the query's Equals, so a repeated term with the same flags counts as the same
        // query.
        if(query.Equals(_lastQuery)) {
            var diff = DateTime.Now.Subtract(_lastQueryTime).TotalMilliseconds;
            if(diff < 200)
                return;
        }
        _lastQuery = query;
        _lastQueryTime = DateTime.Now;
        
        Message = "";
        Result = Array.Empty<IdWithText>();

        // An empty term still clears the previous results and message on screen without querying.
        if(string.IsNullOrEmpty(SearchTerm)) {
            await InvokeAsync(() => StateHasChanged());
            return;
        }

        Message = "...";
        IsBusy = true;
            
        Result = await cmdQryEngine.QueryEx(query);
        IsBusy = false;
        Message = Result?.Any() ?? false ? string.Empty : 
            "Keine Einträge gefunden." + Environment.NewLine + "Es werden nur KlientInnen angezeigt, für die Sie im letzten Jahr Daten bearbeitet haben.";
            
        await InvokeAsync(() => StateHasChanged());
    }

    private void OnClick_internal(Uid subjectId) {
        OnSubjectSelected.InvokeAsync(subjectId.ToGuid());
    }

    private void _timer_Elapsed(object? sender, System.Timers.ElapsedEventArgs e) {
        _timer.Stop();
        // Search is started without awaiting.
        Search();
    }

}
