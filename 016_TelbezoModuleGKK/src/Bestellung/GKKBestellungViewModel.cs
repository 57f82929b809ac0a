/*
 * Drives the order list for the client published under "current_client". Each client change
 * reloads the orders and the insurer name through SetSubject, which ends in SetState. SetState
 * asks the command engine for the send status of orders transferred today, and re-asks on a timer
 * while any is unsent, the screen is active and the client is unchanged. Adding, editing and
 * printing go to lazily created strategies. Send marks an order as in transfer, runs the send
 * command, re-reads the order by id and restarts polling. CanSend reads the same state list and
 * validator, so sending is blocked while earlier sends are still pending.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Threading;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.GKK;
using Telbezo.Data.Gkk;
using Telbezo.Data.SubjectValue;
using Telbezo.Data.UnitOfWork;
using Telbezo.Utils;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.GKK.Bestellung;

public class GKKBestellungViewModel : ScreenTD
{
    private readonly Lazy<GKKBestellungEditStrategy> _gkkBestellungEditStrategy;
    private readonly Lazy<GKKBestellungPrintStrategy> _printStrategy;
    private readonly GKKArtikelProvider _gKKArtikelProvider;

    private readonly SubjectValueFacade _subjectValueFacade;
    private readonly IDialogManager _dialogManager;
    private readonly ICmdQryEngine _cmdQryEngine;

    private readonly IUnitOfWork _uow;
    /// <summary>
    /// Bound through Items and kept newest first. Added or resent orders are inserted at a fixed
    /// index so the grid keeps its order.
    /// </summary>
    private readonly ObservableCollection<GKKBestellung> _items = new();
    private readonly ICurrent<Uid> _currentSubject;
    private readonly Dispatcher _dispatcher;
    private string _sVName;
    private bool _isOEGK;
    /// <summary>
    /// Pairs of send state and order number from the last status query. The list is cleared at the
    /// start of each SetState and stays empty until a query returns states.
    /// </summary>
    private List<(GkkBestellungSendState , string)> _states = new ();
    private string _vpNummer;
    /// <summary>
    /// Serialises the status queries, since SetState can run from a reload and from a delayed poll
    /// at the same time.
    /// </summary>
    private AsyncLock _stateLock = new ();
    /// <summary>
    /// Together with _lastItem, remembers the last Send so that a second send of the same order
    /// within 5000 ms is ignored.
    /// </summary>
    private DateTime _lastTime = DateTime.MinValue;

    /// <summary>
    /// Counts delayed status polls in a row. Polling stops after 60 polls, and the counter is reset
    /// to 0 when polling ends.
    /// </summary>
    private int _getStatesCount;

    /// <summary>
    /// Its ValidNumbers list is filled once from the article provider in SetSubject.
    /// </summary>
    public GKKBestellungValidator Validator { get; } = new(null);

    public GKKBestellungViewModel(IUnitOfWorkManager uowManager, ICurrentEntityMediator mediator, Lazy<GKKBestellungEditStrategy> gkkBestellungEditStrategy, Lazy<GKKBestellungPrintStrategy> printStrategy, 
        GKKArtikelProvider gKKArtikelProvider,
        SubjectValueFacade subjectValueFacade,
        IDialogManager dialogManager,
        ICmdQryEngine cmdQryEngine,
        Infrastructure.Busy.IIsBusyController isBusyController)
    {
        _gkkBestellungEditStrategy = gkkBestellungEditStrategy;
        _printStrategy = printStrategy;
        _gKKArtikelProvider = gKKArtikelProvider;
        _subjectValueFacade = subjectValueFacade;
        _dialogManager = dialogManager;
        _cmdQryEngine = cmdQryEngine;
        _uow = uowManager.GetUoW();
        _currentSubject = mediator.ResolveCurrent<Uid>("current_client");

        // Captured on the constructing thread so that States notifications raised from poll
        // continuations, which may run off that thread, are invoked back on it.
        _dispatcher = Dispatcher.CurrentDispatcher;
        _isBusyController = isBusyController;

        // Reloads on each change of the current client. The dependent added below removes the
        // subscription when the screen deactivates.
        mediator.Subscribe<Uid>(new Action<object>(SetSubject), this,
            "current_client");
        // Loads the orders of the client already selected, not only after the next change.
        SetSubject();

        AddDependent(new ExecuteOnDeactivateWrapper(_ =>
        {
            mediator.UnSubscribeAll(this);
        }));
    }

    private GKKBestellung _lastItem;

    public IEnumerable Items => _items;

    /// <summary>
    /// Rebuilt on each read: order numbers are grouped under a German label per state. For example,
    /// two Processing numbers and one Sended number give "im Postausgang" with 2 entries and "wurde
    /// versendet" with 1. Every other state falls into "unbekannt".
    /// </summary>
    public IEnumerable<IGrouping<string, string>> States => _states.GroupBy(x =>
    {
        switch (x.Item1)
        {
            case GkkBestellungSendState.Processing:
                return "im Postausgang";
            case GkkBestellungSendState.Sended:
                return "wurde versendet";
            default:
                return "unbekannt";
        }
    }, s => s.Item2).Select(x => new Grouping<string, string>(x.Key, x))
        .ToList();

    public string SVName
    {
        get => _sVName;
        set => this.SetProperty(ref _sVName, value);
    }


    public bool IsOEGK
    {
        get => _isOEGK;
        set => this.SetProperty(ref _isOEGK, value);
    }


    /// <summary>
    /// SetSubject raises the change notice for this property after each client switch.
    /// </summary>
    public bool CanAddNew => _currentSubject?.Current != null;

    public async void AddNew()
    {
        if (_currentSubject?.Current == null)
        {
            return;
        }

        var subjectId = _currentSubject.Current;

        // An insurer value other than empty or "19" makes the user confirm before an order is
        // created.
        var value = await _subjectValueFacade.GetValueAsync(subjectId, SubjectValueRepositoryNames.Sv) as string;
        if (!string.IsNullOrEmpty(value) && value != "19")
        {
            var sv = await _subjectValueFacade.GetValueAsync(subjectId, SubjectValueRepositoryNames.SvName) as string;
            var mbr = await _dialogManager.ShowMessageAsync(
                $"Dieser Klient ist über die '{sv}' versichert!\r\n\r\nErfassen Sie hier nur dann eine Bestellung, wenn der Klient bei der ÖGK zusätzlich versichert ist.\r\n\r\nWollen Sie die Bestellung wirklich erfassen?",
                DialogResults.YesNo, "Frage");
            if (mbr == DialogResult.No)
            {
                return;
            }
        }

        GKKBestellung gKKBestellung = null;

        // Builds a template from earlier orders: those dated within the last year, newest first,
        // grouped by their recipient text. Each distinct recipient therefore appears once, with
        // its newest order.
        if (_items is not null && _items.Any())
        {
            var array = _items.Where(x => x.Date > LocalDate.Today.AddYears(-1)).OrderByDescending(x => x.Date)
                .Select(x => new {Entry = x, Text = GetText(x)}).GroupBy(x => x.Text).ToArray();
            // With several distinct recipients the user picks one, and no selection aborts the
            // add. Exactly one recipient is taken without asking, and none leaves the template
            // null.
            if (array.Length > 1)
            {
                var select = new GKKBestellungSelectViewModel(array.Select(x => x.Select(y => y.Entry).First()));
                await _dialogManager.ShowDialogAsync(select, DialogResults.Ok);
                gKKBestellung = select.Selected;
                if (gKKBestellung is null)
                {
                    return;
                }
            }
            else if (array.Length == 1)
            {
                gKKBestellung = array.First().Select(x => x.Entry).First();
            }
        }

        // A null result adds nothing. A new order goes to the top, matching the newest-first
        // order.
        var obj = await _gkkBestellungEditStrategy.Value.AddNew(_uow, subjectId, gKKBestellung);
        if (obj is not null)
        {
            _items.Insert(0, obj);
        }
    }

    /// <summary>
    /// Grouping key for AddNew: the non-empty fields among name, VNummer, address and delivery
    /// address, one per line. Two orders that differ only by an empty versus a filled VNummer give
    /// different keys.
    /// </summary>
    private string GetText(GKKBestellung b)
    {
        var sb = new StringBuilder();
        if (!string.IsNullOrEmpty(b.Name))
        {
            sb.AppendLine(b.Name);
        }

        if (!string.IsNullOrEmpty(b.VNummer))
        {
            sb.AppendLine(b.VNummer);
        }

        if (!string.IsNullOrEmpty(b.Adresse))
        {
            sb.AppendLine(b.Adresse);
        }

        if (!string.IsNullOrEmpty(b.Lieferadresse))
        {
            sb.AppendLine(b.Lieferadresse);
        }

        return sb.ToString();
    }

    public bool CanEdit(GKKBestellung df)
    {
        // Only orders not yet transferred can be edited.
        return df.UebertragenAm == null;
    }

    public async Task<bool> Edit(GKKBestellung df)
    {
        // After the edit the whole list is reloaded, so objects held from before the edit are
        // replaced.
        var res = await _gkkBestellungEditStrategy.Value.Edit(_uow, df);
        await SetSubject();
        return res;
    }

    public bool CanDelete(GKKBestellung df)
    {
        return df?.CanDelete() ?? false;
    }

    public async Task Delete(GKKBestellung df)
    {
        using (StatusWatch.SetBusy("delete"))
        {
            // The list is emptied before the delete so the grid stops showing the removed entity.
            // After the commit the unit of work is cleared, and SetSubject reloads from storage.
            _items.Clear();
            _uow.DoE.RemoveEntity(df);
            await _uow.DoE.CommitAsync();
            _uow.DoE.Clear();
            await SetSubject();
        }
    }

    public async Task Print(GKKBestellung df)
    {
        if (_printStrategy is not null)
        {
            await _printStrategy.Value.PrintPreview(df);
        }
    }

    private async Task SetState()
    {
        // Old states are dropped and announced first, so if the query below returns nothing the
        // list stays empty.
        if (_states.Any())
        {
            _states?.Clear();
            _dispatcher.Invoke(() =>
            {
                NotifyOfPropertyChange(nameof(States));
            });
        }
      

        // With no orders there is nothing to query, and the poll timer below is not started.
        if (_items?.Count == 0)
            return;

        using (await _stateLock.LockAsync())
        {
            var sq = new GetGkkBestellungSendStatusQuery();
            // Only orders transferred today or later are queried; older ones are not polled.
            sq.BestellNummern.AddRange(
                _items.Where(x => x.UebertragenAm >= LocalDate.Today).Select(x => x.Bestellnummer));

            var states = await _cmdQryEngine.QueryOneEx(sq);
            if (states is not null && states.BestellNummerStates.Any())
            {
                // Pairs are stored as (state, number), the reverse of the dictionary's key/value
                // order.
                _states = states.BestellNummerStates.Select(x => (x.Value, x.Key)).ToList();
                _dispatcher.Invoke(() =>
                {
                    NotifyOfPropertyChange(nameof(States));
                });
            }
        }

        // Polling continues while any state is not Sended, fewer than 60 polls have run and the
        // screen is active. Polls 1 to 4 wait 100 ms and polls from 5 on wait 1000 ms, so a full
        // run takes about 4 × 0.1 s + 56 × 1 s = 56.4 s.
        if (_states.Any(x=>x.Item1 != GkkBestellungSendState.Sended) && _getStatesCount < 60 && IsActive)
        {
            _getStatesCount++;
            var wait = _getStatesCount < 5 ? 100 : _getStatesCount < 5 ? 500 : 1000;
            var subject = _currentSubject.Current;
            Task.Delay(wait).ContinueWith(x =>
            {
                // The delayed poll runs only if the client is still the one that started it, so
                // switching clients ends the old chain.
                if (_currentSubject.Current == subject)
                {
                    SetState();
                }
            });
        }
        else
        {
            _getStatesCount = 0;
        }
        
    }

    private Infrastructure.Busy.IIsBusyController _isBusyController;

    public async Task Send(GKKBestellung df)
    {
        // Ignores a repeated send of the same order within five seconds of the previous send.
        if (_lastItem is not null)
        {
            if (DateTime.Now.Subtract(_lastTime).TotalMilliseconds < 5000)
            {
                if (df.Equals(_lastItem))
                {
                    return;
                }
            }
        }

        _lastItem = df;
        _lastTime = DateTime.Now;

        string message = string.Empty;

        using (_isBusyController.Start("Send ÖGK"))
        {
            // The order is removed and reinserted at its old index with today's date and "???" as
            // its number. This makes the grid show it as in transfer before the command runs.
            var idx = _items.IndexOf(df);
            _items.Remove(df);
            var (uebertragenAm, bestellnummer) = (df.UebertragenAm, df.Bestellnummer);
            df.UebertragenAm = DateTime.Now.ToLocalDateEx();
            df.Bestellnummer = "???";
            _items.Insert(idx, df);
            await Task.Delay(200);

            // A WrongConfigure state from the last status query stops the send before the command
            // is issued.
            if (_states.Where(x => x.Item1 == GkkBestellungSendState.WrongConfigure).Any())
            {
                message = "Dieser Service wurde nicht richtig konfiguriert. Kontaktieren Sie ihren Systembetreuer.";
                await _dialogManager.ShowMessageAsync(message, DialogResults.Ok);
                // The reload returns the same tracked object, so the marks set before sending are
                // undone here; left set, a later commit of the unit of work would store them.
                (df.UebertragenAm, df.Bestellnummer) = (uebertragenAm, bestellnummer);
                await SetSubject();
                return;
            }

            var cmd = new SendGkkBestellungCommand();
            cmd.Ids.Add(df.Id);
            var res = await _cmdQryEngine.ExecuteAsync(cmd);
            await Task.Delay(200);
            // The order is re-read by id after the command. The grid entry is swapped only when
            // the stored order now has a number.
            var updated = await _uow.DoE.GetDataObjectRepository<GKKBestellung>().GetDataObjectById(df.Id);
            if (!string.IsNullOrEmpty(updated.Bestellnummer))
            {
                _items.Remove(df);
                _items.Insert(idx, updated);
            }

            // Restarts status polling so that the new order's state shows up.
            await SetState();

            if (!res.IsSuccess)
            {
                message = res.ErrorMessage;
            }
        }

        // The error dialog is shown only after the busy scope has ended.
        if (!string.IsNullOrEmpty(message))
        {
            await _dialogManager.ShowMessageAsync(message, DialogResults.Ok);
        }
    }

    public bool CanSend(GKKBestellung df)
    {
        // An order can be sent only when it has no number yet and is not the order last sent. In
        // addition, no earlier send may still be pending, the VP number must be loaded and the
        // validator must accept the order.
        if (string.IsNullOrEmpty(df?.Bestellnummer))
        {
            if (_lastItem is null || _lastItem != df)
            {
                if (!_states.Where(x => x.Item1 != GkkBestellungSendState.Sended).Any() &&
                    !string.IsNullOrEmpty(_vpNummer))
                {
                    var valid = Validator.Validate(df);
                    return valid.IsValid;
                }
            }
        }

        return false;
    }

    public async Task Save(GKKBestellung df)
    {
        // Saves the print output as a PDF. A file name is suggested from the order number only
        // when the order has one.
        var sf = new Microsoft.Win32.SaveFileDialog
        {
            Filter = "(*.pdf)|*.pdf"
        };
        if (!string.IsNullOrEmpty(df.Bestellnummer))
        {
            sf.FileName = $"GKK_Bestellung_{df.Bestellnummer}.pdf";
        }

        if (sf.ShowDialog().GetValueOrDefault())
        {
            await _printStrategy.Value.SaveAsync(df, sf.FileName);
        }
    }

    private void SetSubject(object id)
    {
        SetSubject();
    }

    /// <summary>
    /// The VP number and article numbers are loaded only once. The list is then cleared and
    /// refilled for the current client, and SetState runs last on the fresh list.
    /// </summary>
    private async Task SetSubject()
    {
        if (_vpNummer is null)
        {
            _vpNummer = await _cmdQryEngine.QueryOneEx(new GetGkkVpNummerQuery());
        }

        // These article numbers feed the validator used by CanSend and the converter.
        if (Validator.ValidNumbers.Count == 0)
        {
            await _gKKArtikelProvider.Load();
            foreach (var article in _gKKArtikelProvider.GetAllArticleNumbers())
            {
                Validator.ValidNumbers.Add(article);
            }
        }

        _items.Clear();

        NotifyOfPropertyChange(nameof(CanAddNew));

        if (_currentSubject is not null && _currentSubject.Current != null)
        {
            using (StatusWatch.SetBusy("SetSubject"))
            {
                var subjectId = _currentSubject.Current;
                GKKBestellung[] objs = await _uow.DoE.GetDataObjectRepository<GKKBestellung>()
                    .GetDataObjects(subjectId);

                if (objs is not null)
                {
                    foreach (var gkkBestellung in objs.OrderByDescending(x => x.Date))
                    {
                        _items.Add(gkkBestellung);
                    }
                }

                if (_subjectValueFacade is not null)
                {
                    var sv = await _subjectValueFacade.GetValueAsync(subjectId, SubjectValueRepositoryNames.SvName);
                    SVName = sv as string;
                    // A missing insurer name shows "- - -". IsOEGK is true only when the name
                    // starts with "ÖGK", ignoring case.
                    if (string.IsNullOrEmpty(SVName))
                    {
                        SVName = "- - -";
                    }

                    IsOEGK = !string.IsNullOrEmpty(SVName) && SVName.StartsWith("ÖGK", StringComparison.OrdinalIgnoreCase);
                }
            }
        }
        else
        {
            // With no client the list stays empty and the insurer display is reset.
            SVName = String.Empty;
            IsOEGK = false;
        }

        await SetState();
    }

}
