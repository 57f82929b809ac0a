/*
 * Holds the grouped list of notes. Fill replaces all entries with one NoteViewModel per id, newest
 * date first, each labelled with a day group, and can append an info entry. When a note calls its
 * drop callback, OnDropNote reloads it through the data filler and removes its entry if no note
 * comes back.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using LocalDate = Telbezo.Data.LocalDate;
using Note = Telbezo.Data.Notes.Note;
using Uid = Telbezo.Data.Uid;

namespace Telbezo.Infrastructure.Notes;

public class NotesViewModel
{
    private NoteViewModelDataFiller _noteViewModelDataFiller;
    private INoteEditStrategy _noteEditStrategy;
    private NoteViewModelVisibilityChangedStrategy _visibilityChangedStrategy;
    private readonly ObservableCollection<Entry> _entries;

    public NotesViewModel(
        NoteViewModelDataFiller noteViewModelDataFiller,
        INoteEditStrategy noteEditStrategy,
        NoteViewModelVisibilityChangedStrategy visibilityChangedStrategy
    )
    {
        _noteViewModelDataFiller = noteViewModelDataFiller;
        _noteEditStrategy = noteEditStrategy;
        _visibilityChangedStrategy = visibilityChangedStrategy;

        _entries = []; 
    }
    
    /// <summary>
    /// Each read wraps the same backing list, so later Fill or drop changes still reach bound
    /// views.
    /// </summary>
    public ReadOnlyObservableCollection<Entry> Entries => new ReadOnlyObservableCollection<Entry>(_entries);

    public void Fill(IEnumerable<FillEntry> result, bool showInfoAboutDeleted = false)
    {
        _entries.Clear();
        foreach (var item in result.OrderByDescending(x => x.Date))
        {
            this._entries.Add(new Entry
            {
                VM = new NoteViewModel(item.Id, _noteViewModelDataFiller, _noteEditStrategy, _visibilityChangedStrategy, id =>
                {
                    OnDropNote(id);
                }),
                Group = GetGroup(item.Date),
            });
        }
            
        // The info entry goes last, after all notes, with an empty group.
        if (showInfoAboutDeleted)
        {
            this._entries.Add(new Entry
            {
                Group = "",
                VM = new InfoViewModel
                {
                    Text = "Notizen, die älter als 3 Wochen sind, werden gelöscht."
                },
            });
        }
    }
    
    /// <summary>
    /// Null gives an empty string, today, yesterday and tomorrow get fixed words, and any other day
    /// gets weekday abbreviation plus day, month and year.
    /// </summary>
    private static string GetGroup(LocalDate date)
    {
        if (date == null)
        {
            return string.Empty;
        }

        if (date.Date == LocalDate.Today)
        {
            return "heute";
        }
                
        if (date.Date == LocalDate.Yesterday)
        {
            return "gestern";
        }
                
        if (date.Date == LocalDate.Tomorrow)
        {
            return "morgen";
        }

        return date.ToString("ddd dd.MM.yyyy");
    }
    
    private async Task OnDropNote(Uid id)
    {
        // Info entries never match, because only NoteViewModel entries are compared by id.
        var entry = this._entries
            .Where(x => x.VM is NoteViewModel vm && vm.Id == id)
            .FirstOrDefault();
        
        if (entry == null)
        {
            return;
        }

        ((NoteViewModel)entry.VM).Note = null;
        // Note was cleared just before, so a still-null Note after this reload means nothing was
        // found and the entry is removed.
        await _noteViewModelDataFiller.Fill([ (NoteViewModel)entry.VM ]);
        if (((NoteViewModel)entry.VM).Note == null)
        {
            _entries.Remove(entry);
        }
    }
    public class FillEntry
    {
        public Uid Id { get; set; }
        
        public LocalDate Date { get; set; }
    }
    
    public class Entry
    {
        public object VM { get; set; }
        
        public string Group { get; set; }
    }
}
