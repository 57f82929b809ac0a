/*
 * Lists GKKBestellung records whose "GKKBestellStatus" flag value has bit 1 set, validates each
 * one against the known article numbers, and lets the user send, edit or review them. Load
 * rebuilds _items, which backs Items. Send, Edit and the constructor all start Load, so the list
 * is refreshed after each action. Send drops a repeat of the same order within five seconds, runs
 * the send command for one id, reloads, and shows any error. List summarizes orders transmitted in
 * the last ten days, grouped by day.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using FluentValidation;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Flags;
using Telbezo.Data.Cqrs.GKK;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.Gkk;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.Dialog;


namespace Telbezo.Module.GKK.Bestellung
{
    public class GKKMeldungViewModel: ScreenTD
    {
        /// <summary>
        /// One row of the list, holding the order and its joined validation messages, or null when
        /// the order is valid.
        /// </summary>
        public class Entry
        {
            public Entry(GKKBestellung bestellung, string warning = null)
            {
                Bestellung = bestellung;
                Warning = warning;
            }
            public GKKBestellung Bestellung { get; set; }
            public string Warning { get; set; }
        }

        #region Konstruktor

        /// <summary>
        /// Initializes a new instance of the <see cref="GKKMeldungViewModel"/> class
        /// </summary>
        public GKKMeldungViewModel(IUnitOfWorkManager        uowManager,
                                   ICmdQryEngine             qryEngine,
                                   Lazy<GKKBestellungEditStrategy> gkkBestellungEditStrategy,
                                   GKKArtikelProvider        gkkArtikelProvider,
                                   IIsBusyController         isBusyController,
                                   IDialogManager            dialogManager,
                                   IInformationProviderFactory informationProviderFactory)
         {
             _qryEngine                   = qryEngine;
             _uow                         = uowManager.GetUoW();
             _gkkBestellungEditStrategy   = gkkBestellungEditStrategy;
             _gkkArtikelProvider          = gkkArtikelProvider;
             _isBusyController            = isBusyController;
             _dialogManager               = dialogManager;
             _subjectNameProvider         = informationProviderFactory?.OfName();
             // Load runs synchronously up to its first await, so it may only use fields that are
             // already assigned above or set by field initializers.
             StatusWatch.SetBusy(Load(), "Load");
             Messages = new ObservableCollection<string>();
         }
        #endregion

        #region Commands
        public IEnumerable<Entry> Items => _items;
        public ObservableCollection<string> Messages { get; }

        public async Task Load()
        {
            using (_isBusyController.Start())
            {
                // The list is rebuilt from scratch on every call, which is why callers can simply
                // call Load again to refresh it.
                _items.RemoveAll();

                FindSubjectTextsWithFlag findSubjectTextsWithFlag =
                    new FindSubjectTextsWithFlag("GKKBestellStatus");
                // Only the lowest bit of the flag value counts: a value of 3 is included, and a
                // value of 2 is not.
                var ids = (await _qryEngine.QueryEx(findSubjectTextsWithFlag)).Where(x => (x.Value & 1) != 0)
                                                                              .Select(x => x.Id);
            
                var bestellungen = await _uow.DoE.GetDataObjectRepository<GKKBestellung>().GetDataObjectsById(ids);

                await _gkkArtikelProvider.Load();
                // The validator is built only after the provider has loaded, because it needs the
                // complete set of article numbers.
                var validator = new GKKBestellungValidator(_gkkArtikelProvider.GetAllArticleNumbers());

                foreach (var df in bestellungen)
                {
                    string warn = null;
                    var    r    = validator.Validate(df);
                    if (!r.IsValid)
                    {
                        // All error messages of one order are joined into a single warning text,
                        // one message per line.
                        warn = string.Join(Environment.NewLine, r.Errors.Select(x => x.ErrorMessage));
                    }

                    // Valid orders are inserted at the top and orders with warnings are appended.
                    // Loading A (valid), B (warning) and C (valid) in that order gives C, A, B.
                    if (string.IsNullOrEmpty(warn))
                    {
                        _items.Insert(0, new Entry(df));
                    }
                    else
                    {
                        _items.Add(new Entry(df, warn));
                    }
                 }
            }
        }

        /// <summary>
        /// Together with _lastTime, this remembers the most recent send so that a repeated request
        /// can be suppressed.
        /// </summary>
        private          GKKBestellung _lastItem;
        private          DateTime      _lastTime = DateTime.MinValue;
        public async Task Send(GKKBestellung df)
        {
            if (_lastItem != null)
            {
                var diff = DateTime.Now.Subtract(_lastTime).TotalMilliseconds;
                // A second call for an equal order 3000 ms after the first returns here. After
                // 6000 ms, or for a different order, the call proceeds.
                if (diff < 5000 && df.Equals(_lastItem))
                    return;
            }
    
            // The timestamp is set before sending, so the five-second window counts from the start
            // of this attempt, not from its end.
            _lastItem = df;
            _lastTime = DateTime.Now;

            var message = string.Empty;
            using (_isBusyController.Start("Send ÖGK"))
            {
                var entry = _items.Where(x => x.Bestellung.Id == df.Id).FirstOrDefault();
                if (entry != null)
                {
                    // The entry disappears from the list at once. The Load below rebuilds the list
                    // whether the command succeeds or not.
                    _items.Remove(entry);
                }
                await Task.Delay(200);
            
                var _cmdQryEngine = _qryEngine;
                // The collection initializer adds df.Id to the command's Ids, so exactly one order
                // is sent.
                ICmdResult r = await _cmdQryEngine.ExecuteAsync(new SendGkkBestellungCommand { Ids = { df.Id } });
                await Task.Delay(200);
                await Load();

                if (!r.IsSuccess)
                {
                    message = r.ErrorMessage;
                }
            }

            // The error dialog is shown only after the busy scope has been disposed.
            if (!string.IsNullOrEmpty(message))
            {
                await _dialogManager.ShowMessageAsync(message, DialogResults.Ok);
            }
        }

        public async Task List()
        {
            // Both the query and the later filter use this cutoff: with today's date, orders
            // changed or transmitted within the past ten days qualify.
            var date = LocalDate.Today.AddDays(-10);

            var qr = await _qryEngine.QueryAsync(
                new DataObjectQuery(new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<GKKBestellung>()
                   .SetPredicate((ISubjectText st) => st.LastChanged > date)
                   .Build()));

            var bestellungen = qr.UnpackMany<GKKBestellung>();

            // This text is kept only when the query returns no rows. If rows come back but none
            // has a Bestellnummer and a recent UebertragenAm, the dialog text is empty.
            var s = "Keine Bestellungen.";

            if (bestellungen.Length > 0)
            {
                var sb = new StringBuilder();
                foreach (var options in bestellungen.Where(x => !string.IsNullOrEmpty(x.Bestellnummer) && x.UebertragenAm >= date)
                                                    .OrderByDescending(x => x.UebertragenAm)
                                                    .GroupBy(x => x.UebertragenAm.Date))
                {
                    sb.AppendLine($"{options.Key.ToDateTime():dd.MM.yyyy}");
                    // The names of all customers and senders of one day are fetched in one call;
                    // Union removes duplicate ids. GetSync below then reads those names.
                    await _subjectNameProvider.Catch(options.Select(x => x.SubjectId).Union(options.Select(x=> x.UebertragenVon)));
                    foreach (var gkkBestellung in options)
                    {
                        sb.AppendLine($"- {gkkBestellung.Bestellnummer}: {_subjectNameProvider.GetSync(gkkBestellung.SubjectId)}, von {_subjectNameProvider.GetSync(gkkBestellung.UebertragenVon)}");
                    }
                    sb.AppendLine();
                }

                s = sb.ToString();
            }
            
            await _dialogManager.ShowMessageAsync(s, DialogResults.Ok);
        }
        public async Task Edit(Entry entry)
        {
            // The edit runs on the unit of work shared by this view model. The strategy instance
            // is created on first access to Value.
            await _gkkBestellungEditStrategy.Value.Edit(_uow, entry.Bestellung);
            await Load();

        }
        #endregion

        #region Private
        private readonly ICmdQryEngine        _qryEngine;
        private readonly IUnitOfWork          _uow;
        private readonly Lazy<GKKBestellungEditStrategy> _gkkBestellungEditStrategy;

        private readonly GKKArtikelProvider   _gkkArtikelProvider;

        /// <summary>
        /// Backing collection for Items, filled and reordered only by Load and trimmed by Send.
        /// </summary>
        private readonly ObservableCollection<Entry>  _items = new ObservableCollection<Entry>();

        private readonly IIsBusyController    _isBusyController; 
        private readonly IDialogManager       _dialogManager;

        private readonly IInformationProvider<string, Uid> _subjectNameProvider;
        #endregion
    }
}
