/*
 * Loads the current user's notes into a shared NotesViewModel, covering one month before to one
 * month after today. It also lets the user create a note and then reloads the list.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Notes;
using Telbezo.Data.Notes;
using Telbezo.Infrastructure.Notes;

namespace Telbezo.Infrastructure.Notes
{
    public class MyNotesViewModel
    {
        private readonly ICmdQryEngine _cmdQryEngine;
        private readonly ISystemClock _systemClock;
        private readonly Func<INoteEditStrategy> _noteEditStrategyFactory;

        public MyNotesViewModel(ICmdQryEngine cmdQryEngine, ISystemClock systemClock,
            Func<INoteEditStrategy> noteEditStrategyFactory, NotesViewModel notesViewModel,
            NewNotesObserver newNotesObserver)
        {
            _cmdQryEngine = cmdQryEngine;
            _systemClock = systemClock;
            _noteEditStrategyFactory = noteEditStrategyFactory;
            NotesViewModel = notesViewModel;
            // Fill here and UnSet below are started without being awaited, so the constructor
            // returns before the notes load or the new-note flag command completes.
            Fill();
            newNotesObserver.UnSet();
        }

        public NotesViewModel NotesViewModel { get; }

        private async Task Fill()
        {
            var query = new GetMyNotesQuery
            {
                From = _systemClock.LdToday().AddMonths(-1),
                To = _systemClock.LdToday().AddMonths(1)
            };
            // A null query result is treated as an empty list of notes.
            var res = (await _cmdQryEngine.QueryOneEx(query))?.Notes ?? [];
            NotesViewModel.Fill(res.Select(x => new NotesViewModel.FillEntry
            {
                Id = x.Id,
                Date = x.Date
            }), true);
        }

        public async Task Create()
        {
            var date = _systemClock.LdNow();
            var noteEditStrategy = _noteEditStrategyFactory();
            // created is null when the dialog is cancelled; the list is reloaded either way.
            var created = await noteEditStrategy.Create(date);
            await Fill();
        }
    }
}
