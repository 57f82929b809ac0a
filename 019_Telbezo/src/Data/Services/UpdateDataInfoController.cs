/*
 * Polls the server every 50 seconds for update records since a tracked date and turns them into
 * UpdateDataInfo events on the event aggregator. Records for subject texts that are cached with an
 * older LastChanged are reloaded into the subject text cache, and the cache's change notifications
 * are republished as UpdateDataInfo. Uncached records of one data-object kind are published
 * directly. The tracked date moves only after a successful reply, and repeated empty replies end
 * in logout and application shutdown. The timer starts in the constructor, so polling begins as
 * soon as the controller is created.
 */
using System.Windows;
using System.Windows.Threading;
using Telbezo.Common;
using Telbezo.Common.Configuration;
using Telbezo.Common.Services;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Session;
using Telbezo.Data.Cqrs.SubjectTexts;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.Read.Cache;
using Telbezo.Infrastructure;

namespace Telbezo.Data.Services;

public class UpdateDataInfoController : IDisposable
{
    private readonly DispatcherTimer _timer;
    private readonly HashSet<UpdateDataInfo> _list = new();
    private readonly ICmdQryEngine _engine;
    private readonly ISubjectTextCache _subjectTextCache;
    private readonly Func<ILogoutStrategy> _logoutStrategyFactory;
    private readonly IEventAggregator _eventAggregator;
    /// <summary>
    /// Date passed to the next query; it starts at the clock's current date, so the first query
    /// begins on the day of construction.
    /// </summary>
    private LocalDate _lastChecked;
    private readonly ISystemClock _systemClock;

    /// <summary>
    /// Consecutive checks that got an empty container back; reset by the first successful reply.
    /// </summary>
    private int _errorCounter;


    public UpdateDataInfoController(ICmdQryEngine engine, ISubjectTextCache subjectTextCache, Func<ILogoutStrategy> logoutStrategyFactory, IEventAggregator eventAggregator, ISystemClock systemClock)
    {
        _systemClock = systemClock;
        _lastChecked = _systemClock.LdNow();
        _engine = engine;
        _subjectTextCache = subjectTextCache;
        _subjectTextCache.OnCacheChanged += _subjectTextCache_OnCacheChanged;
        _logoutStrategyFactory = logoutStrategyFactory;
        _eventAggregator = eventAggregator;
        // Ticks run on the dispatcher of the creating thread, the first one 50 seconds after
        // construction.
        _timer = new DispatcherTimer {Interval = TimeSpan.FromSeconds(50)};
        _timer.Tick += (s, e) => { Check(); };
        _timer.Start();
    }


    /// <summary>
    /// Starts a check without awaiting it, so a tick never waits for the previous check to finish.
    /// </summary>
    private void Check() =>
        CheckAsync().ConfigureAwait(false);

    private async Task CheckAsync()
    {
        // The query is started before the pruning so both overlap; the pruning uses the same
        // _lastChecked the query was built with.
        var query = new UpdateDataInfoQuery(_lastChecked);
        var queryTask = _engine.QueryAsync(query);
        _list.RemoveWhere(x => x.Date < _lastChecked);
        await queryTask;
        // A MessageContainer without TypeUrl counts as a failed reply; _lastChecked stays
        // unchanged, so the next tick asks for the same range again.
        if (queryTask.Result is MessageContainer container && string.IsNullOrEmpty(container.TypeUrl))
        {
            _errorCounter++;
            // The eleventh consecutive failure, about nine minutes of ticks at 50 seconds each,
            // logs out and schedules the shutdown one second later on the UI dispatcher.
            if (_errorCounter > 10)
            {
                this.Log().Warn("No information about UpdateDataInfo. UpdateDataInfoController shuts down the application.");
                Task.Delay(1000).ContinueWith(x => Application.Current.Dispatcher.Invoke(() => Application.Current.Shutdown()));
                await _logoutStrategyFactory?.Invoke().Logout();
            }

            return;
        }

        _errorCounter = 0;
        var updated = query.UnpackMany(queryTask.Result);

        if (updated.Length > 0)
        {
            var withCached = updated.Select(x => (Updated: x, Cached: _subjectTextCache.Get(x.SubjectTextId))).ToArray();
            // Only ids whose cached copy is older than the update record are refetched; entries
            // with the same or a newer date are ignored.
            var updatedIds = withCached.Where(x => x.Cached != null && x.Cached.LastChanged < x.Updated.Date).Select(x => x.Updated.SubjectTextId).ToArray();

            await CheckIds(updatedIds);

            // Records with no cache entry are forwarded only when their DoInfo equals
            // Data.Adm.Name.DoInfo; all others are dropped.
            var rest = withCached.Where(x => x.Cached == null).Select(x => x.Updated)
                .Where(X => Data.Adm.Name.DoInfo.Equals(X.DoInfo))
                .ToArray();

            foreach (var x in rest)
            {
                var utdi = new UpdateDataInfo
                {
                    SubjectTextId = x.SubjectTextId,
                    SubjectId = x.SubjectId,
                    CurrentNr = x.CurrentNr,
                    Date = x.Date,
                    DoInfo = x.DoInfo
                };
                // Each event is awaited before the next one is published.
                await _eventAggregator.PublishAsync(utdi);
            }


            // Moves to the newest record date, clamped to today: records dated the 3rd and 5th
            // with today the 4th give the 4th.
            _lastChecked = LocalDate.Min(updated.Select(x => x.Date).Max(), _systemClock.LdNow());
        }
        else
        {
            _lastChecked = _systemClock.LdNow();
        }
    }

    /// <summary>
    /// Reloads the given subject texts in one query and writes each into the cache; an empty id
    /// list skips the query.
    /// </summary>
    private async Task CheckIds(IEnumerable<Uid> ids)
    {
        var idsA = ids.ToArray();
        if (!idsA.Any())
        {
            return;
        }

        var filter = new DataObjectQueryPredicateParameterBuilder().SetIds(idsA).Build();

        var query = new SubjectTextsQuery { Where = filter };
        var queryResult = await _engine.QueryAsync(query);
        var x = query.UnpackMany(queryResult);
        foreach (var subjectText in x)
        {
            _subjectTextCache.Set(subjectText);
        }
    }

    /// <summary>
    /// Turns entity changes in the cache into UpdateDataInfo events built from the current cached
    /// subject text; ids no longer in the cache are skipped.
    /// </summary>
    private void _subjectTextCache_OnCacheChanged(object sender, SubjectTextCacheCangedArgs e)
    {
        if (e.EntityChanged)
        {
            var subjectText = _subjectTextCache.Get(e.Id);
            if (subjectText != null)
            {
                var utdi = new UpdateDataInfo
                {
                    SubjectTextId = subjectText.Id,
                    SubjectId = subjectText.SubjectId,
                    CurrentNr = subjectText.CurrentNr,
                    Date = subjectText.LastChanged,
                    DoInfo = subjectText.GetDataObjectInfo()
                };
                _eventAggregator.PublishAsync(utdi);
            }
        }
    }

    /// <summary>
    /// Stops further ticks; a check that is already running still completes.
    /// </summary>
    public void Dispose() =>
        _timer.Stop();
}
