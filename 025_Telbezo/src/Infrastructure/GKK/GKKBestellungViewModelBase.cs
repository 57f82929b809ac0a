/*
 * Backs a view of the GKKBestellung orders for one subject, whose id derived classes supply
 * through GetSubjectId. SetSubject loads the orders, the insurance name and the validator's
 * article numbers, then refreshes send states. AddNew, Edit, Delete and Send change orders through
 * the edit strategy or the command engine, and most of them end by reloading through SetSubject.
 * After a successful send, a background poll refreshes the send states of orders transmitted today
 * until all are archived. RefreshStatesAsync runs under an async lock, and Dispose cancels a
 * shared token source that stops polling and any later refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Telbezo.Common;
using Telbezo.Module.GKK;
using Telbezo.Utils;
using Telbezo.Data;
using Telbezo.Data.Fensavio;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.GKK;
using Telbezo.Data.Gkk;
using Telbezo.Data.Read;
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Module.GKK.Bestellung;

namespace Telbezo.Infrastructure.GKK;

public abstract class GKKBestellungViewModelBase : INotifyPropertyChanged, IDisposable
{
    private Lazy<GKKBestellungEditStrategy> _editStrategy;
    private GKKArtikelProvider _artikelProvider;
    private IDialogManager _dialogManager;
    private ICmdQryEngine _cmdQryEngine;
    private IIsBusyController _isBusyController;
    private GKKBestellung[] _items;
    private string _sVName;
    private bool _isOEGK;
    /// <summary>
    /// Pairs of send state and order number from the last status query; empty until a query returns
    /// entries.
    /// </summary>
    private (GkkBestellungSendState, string)[] _states;
    /// <summary>
    /// Serializes RefreshStatesAsync so that the clear-then-fill of _states from overlapping
    /// callers (polling and SetSubject) cannot interleave.
    /// </summary>
    private AsyncLock _stateLock;
    private string _vpNummer;
    /// <summary>
    /// Together with _lastTime this debounces Send, so the same order sent again within 5000 ms is
    /// ignored.
    /// </summary>
    private GKKBestellung _lastItem;
    private DateTime _lastTime;
    /// <summary>
    /// Cancelled only in Dispose; the poll token source is linked to it, so disposing also stops
    /// polling.
    /// </summary>
    private CancellationTokenSource _cancelSource;
    private string _sv;
    /// <summary>
    /// With these delays a poll does at most 60 refreshes, waiting 100 ms after rounds 1 to 4 and
    /// 500 ms after rounds 5 to 60, about 400 + 28000 = 28400 ms of waiting in total.
    /// </summary>
    private const int MaxPollCount = 60;
    private const int FastDelayMs = 100;
    private const int SlowDelayMs = 500;
    private CancellationTokenSource _pollCancelSource;
    private bool _disposed;

    public GKKBestellung[] Items
        => _items;

    /// <summary>
    /// Groups order numbers under a German label for their send state: Outbox and Archive get their
    /// own labels, and every other state falls into the unknown group.
    /// </summary>
    public IEnumerable<IGrouping<string, string>> States
        => _states
            .GroupBy(x => x.Item1 switch
            {
                GkkBestellungSendState.Outbox  => "im Postausgang",
                GkkBestellungSendState.Archive => "wurde versendet",
                _                              => "unbekannt"
            })
            .Select(x => new Grouping<string, string>(x.Key, x.Select(a => a.Item2)))
            .ToList();

    public GKKBestellungValidator Validator { get; }

    public string SVName
    {
        get { return _sVName; }
        set
        {
            if (_sVName != value)
            {
                _sVName = value;
                RaisePropertyChanged(nameof(SVName));
            }
        }
    }

    public bool IsOEGK
    {
        get { return _isOEGK; }
        set
        {
            if (_isOEGK != value)
            {
                _isOEGK = value;
                RaisePropertyChanged(nameof(IsOEGK));
            }
        }
    }

    public bool CanAddNew
        => GetSubjectId() != null;

    public async Task AddNew()
    {
        Uid subjectId = GetSubjectId();
        if (subjectId == null)
            return;

        // A non-empty insurance code other than "19" asks a yes/no confirmation naming SVName, and
        // answering No cancels the add.
        if (!string.IsNullOrEmpty(_sv) && _sv != "19")
        {
            DialogResult dialogResult = await _dialogManager.ShowMessageAsync($"Dieser Klient ist über die '{SVName}' versichert!\r\n\r\nErfassen Sie hier nur dann eine Bestellung, wenn der Klient bei der ÖGK zusätzlich versichert ist.\r\n\r\nWollen Sie die Bestellung wirklich erfassen?", DialogResults.YesNo, "Frage");
            if (dialogResult == DialogResult.No)
                return;
        }

        // Picks an earlier order to base the new one on. Only orders dated within the last year
        // count, newest first, grouped by their combined name, number and address text. Two or
        // more groups let the user choose among each group's newest order, one group uses its
        // newest order directly, and none leaves previous null.
        GKKBestellung previous = null;
        if (_items.Length != 0)
        {
            var array = (from x in _items
                where x.Date > LocalDate.Today.AddYears(-1)
                orderby x.Date descending
                select new { Entry = x, Text = GetText(x) } into e
                group e by e.Text).ToArray();
            if (array.Length > 1)
            {
                GKKBestellungSelectViewModelBase selectVm = CreateSelectVM(array.Select(x => x.First().Entry));
                DialogResult dialogResult = await _dialogManager.ShowDialogAsync(selectVm);
                if (dialogResult != DialogResult.OK)
                    return;

                previous = selectVm.Selected;
                if (previous == null)
                    return;
            }
            else if (array.Length == 1)
            {
                previous = array.First().First().Entry;
            }
        }

        GKKBestellung gkkBestellung = await _editStrategy.Value.AddNew(subjectId, previous);
        if (gkkBestellung != null)
        {
            // Prepended to keep the newest-first order that SetSubject sets up; no reload happens
            // here.
            _items = _items.Prepend(gkkBestellung).ToArray();
            RaisePropertyChanged(nameof(Items));
        }
    }

    /// <summary>
    /// Builds the grouping key for AddNew from the non-empty Name, VNummer, Adresse and
    /// Lieferadresse, one per line, so orders equal in these four collapse into one group.
    /// </summary>
    private string GetText(GKKBestellung b)
    {
        StringBuilder sb = new StringBuilder();
        if (!string.IsNullOrEmpty(b.Name))
            sb.AppendLine(b.Name);
        if (!string.IsNullOrEmpty(b.VNummer))
            sb.AppendLine(b.VNummer);
        if (!string.IsNullOrEmpty(b.Adresse))
            sb.AppendLine(b.Adresse);
        if (!string.IsNullOrEmpty(b.Lieferadresse))
            sb.AppendLine(b.Lieferadresse);

        return sb.ToString();
    }

    public bool CanEdit(GKKBestellung df)
        => df.UebertragenAm == null;

    public async Task<bool> Edit(GKKBestellung df)
    {
        // Reloads the whole list afterwards whether or not the edit strategy reported a change.
        bool result = await _editStrategy.Value.Edit(df.Id);
        await SetSubject();
        return result;
    }

    public bool CanDelete(GKKBestellung df)
        => df?.CanDelete() == true;

    public async Task Delete(GKKBestellung df)
    {
        // The list is emptied before deleting, and SetSubject reloads it afterwards whether the
        // delete succeeded or failed.
        _items = Array.Empty<GKKBestellung>();
        RaisePropertyChanged(nameof(Items));
        DataObjectManipulationsTransactionCommand cmd = new DataObjectManipulationsTransactionCommand();
        cmd.Add(new DataObjectDeleteCommand { Id = df.Id });
        try
        {
            await _cmdQryEngine.ExecuteAsync(cmd);
        }
        catch (Exception e)
        {
            Log.Error(e, "Delete");
            await _dialogManager.ShowMessageAsync("Löschen fehlgeschlagen! (" + e.Message + ")");
        }

        await SetSubject();
    }

    /// <summary>
    /// Started without awaiting from Send; it catches its own exceptions, so a failing query ends
    /// the poll with a log entry.
    /// </summary>
    private async Task PollStatesAsync(CancellationToken ct)
    {
        int pollCount = 0;
        try
        {
            while (!ct.IsCancellationRequested && pollCount < MaxPollCount)
            {
                await RefreshStatesAsync();
                // All is true on an empty array, so polling also stops as soon as a refresh yields
                // no states.
                if (_states.All(x => x.Item1 == GkkBestellungSendState.Archive))
                    break;

                ++pollCount;
                // pollCount was just incremented, so rounds 1 to 4 wait 100 ms and later rounds
                // 500 ms; cancellation during the delay throws and lands in the catch below.
                await Task.Delay(pollCount < 5 ? FastDelayMs : SlowDelayMs, ct);
            }
        }
        catch (OperationCanceledException)
        {
            // normal shutdown
        }
        catch (Exception ex)
        {
            Log.Error(ex, "PollStatesAsync");
        }
    }

    private async Task RefreshStatesAsync()
    {
        using (await _stateLock.LockAsync())
        {
            // Once Dispose has cancelled the main source, refreshes do nothing.
            if (_cancelSource.IsCancellationRequested)
                return;

            // States are cleared and announced before querying, so while the query runs CanSend
            // sees no pending states.
            if (_states.Any())
            {
                _states = Array.Empty<(GkkBestellungSendState, string)>();
                RaisePropertyChanged(nameof(States));
            }

            if (_items.Length == 0)
                return;

            // Only orders with UebertragenAm on or after today are asked about.
            LocalDate threshold = LocalDate.Today;
            GetGkkBestellungSendStatusQuery query = new GetGkkBestellungSendStatusQuery();
            query.BestellNummern.AddRange(from x in _items
                where x.UebertragenAm >= threshold
                select x.Bestellnummer);
            GetGkkBestellungSendStatusResponse response = await _cmdQryEngine.QueryOneEx(query);
            if (response == null || response.BestellNummerStates.Count == 0)
                return;

            // The response maps order number to state, and each entry is turned into a (state,
            // number) pair.
            _states = (from x in response.BestellNummerStates
                select (x.Value, x.Key)).ToArray();
            RaisePropertyChanged(nameof(States));
        }
    }

    public async Task Send(GKKBestellung df)
    {
        // For example, a second click on an equal order 1.2 s after the first returns here, while
        // one 6 s later goes on.
        if (_lastItem != null && DateTime.Now.Subtract(_lastTime).TotalMilliseconds < 5000.0 && df.Equals(_lastItem))
            return;

        _lastItem = df;
        _lastTime = DateTime.Now;
        string message = string.Empty;
        using (_isBusyController.Start("Send ÖGK"))
        {
            // Marks the order as transmitted today with the placeholder number "???" before the
            // command runs, which makes CanSend and CanEdit false for it; copying the array gives
            // bindings a new instance to re-read.
            df.UebertragenAm = DateTime.Now.ToLocalDateEx();
            df.Bestellnummer = "???";
            _items = _items.ToArray();
            RaisePropertyChanged(nameof(Items));
            await Task.Delay(200);
            // An Unspecified state from the last refresh stops the send with a configuration
            // message, and SetSubject reloads stored orders over the local marks.
            if (_states.Where(x => x.Item1 == GkkBestellungSendState.Unspecified).Any())
            {
                message = "Dieser Service wurde nicht richtig konfiguriert. Kontaktieren Sie ihren Systembetreuer.";
                await _dialogManager.ShowMessageAsync(message);
                await SetSubject();
                return;
            }

            SendGkkBestellungCommand sendGkkBestellungCommand = new SendGkkBestellungCommand();
            sendGkkBestellungCommand.Ids.Add(df.Id);
            ICmdResult cmdResult = await _cmdQryEngine.ExecuteAsync(sendGkkBestellungCommand);
            await Task.Delay(200);
            // On failure any error message is shown and the list is reloaded from storage.
            if (!cmdResult.IsSuccess)
            {
                message = cmdResult.ErrorMessage;
                if (!string.IsNullOrEmpty(message))
                    await _dialogManager.ShowMessageAsync(message);

                await SetSubject();
            }
            else
            {
                // On success the stored order is read back to replace the placeholder with its
                // assigned Bestellnummer.
                DataObjectAccess doa = new DataObjectAccess(_cmdQryEngine);
                GKKBestellung gkkBestellung = await doa.GetDataObjectRepository<GKKBestellung>().GetDataObjectById(df.Id);
                df.Bestellnummer = gkkBestellung.Bestellnummer;
                _items = _items.ToArray();
                RaisePropertyChanged(nameof(Items));
                // Any earlier poll is cancelled and replaced, so one poll runs at a time, and its
                // linked token lets Dispose stop it.
                _pollCancelSource?.Cancel();
                _pollCancelSource?.Dispose();
                _pollCancelSource = CancellationTokenSource.CreateLinkedTokenSource(_cancelSource.Token);
                _ = PollStatesAsync(_pollCancelSource.Token);
            }
        }
    }

    /// <summary>
    /// Allows only an order without a number that is not the very instance last sent (a reference
    /// check, unlike Equals in Send), and only while no listed state differs from Archive, the VP
    /// number is known and the validator accepts the order.
    /// </summary>
    public bool CanSend(GKKBestellung df)
    {
        if (string.IsNullOrEmpty(df?.Bestellnummer))
        {
            if ((_lastItem == null || (object)_lastItem != df) && !_states.Any(x => x.Item1 != GkkBestellungSendState.Archive) && !string.IsNullOrEmpty(_vpNummer))
                return Validator.Validate(df).IsValid;
        }

        return false;
    }

    /// <summary>
    /// Reloads everything for the current subject; called by derived classes and after Edit, Delete
    /// and failed sends.
    /// </summary>
    protected async Task SetSubject()
    {
        _sv = string.Empty;
        // Queried only while null, so a known VP number is kept across subjects.
        if (_vpNummer == null)
            _vpNummer = await _cmdQryEngine.QueryOneEx(new GetGkkVpNummerQuery());

        // Article numbers go into the validator only while its set is empty, in effect once per
        // instance.
        if (Validator.ValidNumbers.Count == 0)
        {
            await _artikelProvider.Load();
            foreach (string allArticleNumber in _artikelProvider.GetAllArticleNumbers())
            {
                Validator.ValidNumbers.Add(allArticleNumber);
            }
        }

        // Cleared first so views show no orders of a previous subject while loading.
        _items = Array.Empty<GKKBestellung>();
        RaisePropertyChanged(nameof(CanAddNew));
        RaisePropertyChanged(nameof(Items));
        Uid subjectId = GetSubjectId();
        if (subjectId != null)
        {
            DataObjectAccess doa = new DataObjectAccess(_cmdQryEngine);
            GKKBestellung[] items = await doa.GetDataObjectRepository<GKKBestellung>().GetDataObjects(subjectId);
            if (items != null)
            {
                _items = items.OrderByDescending(x => x.Date).ToArray();
                RaisePropertyChanged(nameof(Items));
                RaisePropertyChanged(nameof(CanAddNew));
            }

            FensavioStammdaten fensavioStammdaten = await doa.GetDataObjectRepository<FensavioStammdaten>().GetDataObject(subjectId);
            if (fensavioStammdaten != null)
            {
                _sv = fensavioStammdaten.Versicherung;
                SVName = VersicherungenProvider.GetName(fensavioStammdaten.Versicherung);
            }
            else
            {
                SVName = string.Empty;
            }

            // The dash placeholder replaces an empty name, so SVName is never empty here and
            // IsOEGK depends on the "ÖGK" prefix alone.
            if (string.IsNullOrEmpty(SVName))
                SVName = "- - -";

            IsOEGK = !string.IsNullOrEmpty(SVName) && SVName.StartsWith("ÖGK", StringComparison.OrdinalIgnoreCase);
        }
        else
        {
            SVName = string.Empty;
            IsOEGK = false;
        }

        // Always ends with a state refresh; without a subject the cleared list leaves the states
        // empty.
        await RefreshStatesAsync();
    }

    protected GKKBestellungViewModelBase(Lazy<GKKBestellungEditStrategy> gkkBestellungEditStrategy, GKKArtikelProvider gKKArtikelProvider, IDialogManager dialogManager, ICmdQryEngine cmdQryEngine, IIsBusyController isBusyController)
    {
        _editStrategy = gkkBestellungEditStrategy;
        _artikelProvider = gKKArtikelProvider;
        _dialogManager = dialogManager;
        _cmdQryEngine = cmdQryEngine;
        _isBusyController = isBusyController;
        _items = Array.Empty<GKKBestellung>();
        _states = Array.Empty<(GkkBestellungSendState, string)>();
        _stateLock = new AsyncLock();
        _lastTime = DateTime.MinValue;
        _cancelSource = new CancellationTokenSource();
        // Its ValidNumbers start empty and are filled by the first SetSubject.
        Validator = new GKKBestellungValidator(null);
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    protected abstract Uid GetSubjectId();

    protected abstract GKKBestellungSelectViewModelBase CreateSelectVM(IEnumerable<GKKBestellung> b);

    /// <summary>
    /// A second call returns at once; OnDispose runs before the main source is cancelled, and
    /// cancelling it also cancels the linked poll token.
    /// </summary>
    public void Dispose()
    {
        if (_disposed)
            return;

        _disposed = true;
        OnDispose();
        _cancelSource.Cancel();
        _cancelSource.Dispose();
        _pollCancelSource?.Cancel();
        _pollCancelSource?.Dispose();
        _pollCancelSource = null;
    }

    protected virtual void OnDispose()
    {
    }
}
