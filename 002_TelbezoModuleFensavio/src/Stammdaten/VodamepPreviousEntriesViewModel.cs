/*
 * Backs an editor for the VodamepPreviousEntries list of a FensavioStammdaten record, keeping an
 * observable copy in Entries in step with the stored list. Field, Value and DateTo hold the input
 * for a new entry; each setter re-evaluates CanAdd, which becomes true only once a defined field,
 * a date and a non-empty value are present. Add inserts the entry into both lists at the same
 * position and then resets the inputs, and Remove deletes from both.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Telbezo.Data;
using Telbezo.Data.Fensavio;

namespace Telbezo.Module.Fensavio.Stammdaten;

public class VodamepPreviousEntriesViewModel : INotifyPropertyChanged
{
    private VodamepPreviousEntryField _field;
    private bool _canAdd;
    private string _value;
    private DateTime? _dateTo;
    private readonly FensavioStammdaten _data;

    public VodamepPreviousEntriesViewModel(FensavioStammdaten data)
    {
        _data = data;
        // A null record gives an empty Entries list.
        Entries = new ObservableCollection<VodamepPreviousEntry>(_data?.VodamepPreviousEntries
                                                                 ?? new Google.Protobuf.Collections.RepeatedField<VodamepPreviousEntry>());
        // Maps every enum value to its label, so Undefined and any field without a label map to an
        // empty string.
        Fields = Enum.GetValues<VodamepPreviousEntryField>().ToDictionary(x => x, x => VodamepPreviousEntryFieldConverter.Convert(x));
    }

    public ObservableCollection<VodamepPreviousEntry> Entries { get; }

    public Dictionary<VodamepPreviousEntryField, string> Fields { get; }

    public VodamepPreviousEntryField Field
    {
        get => _field;
        set
        {
            _field = value;
            OnPropertyChanged(nameof(Field));
            EvalCanAdd();
        }
    }

    public string Value
    {
        get => _value;
        set
        {
            _value = value;
            OnPropertyChanged(nameof(Value));
            EvalCanAdd();
        }
    }

    public DateTime? DateTo
    {
        get => _dateTo;
        set
        {
            _dateTo = value;
            OnPropertyChanged(nameof(DateTo));
            EvalCanAdd();
        }
    }

    public bool CanAdd
    {
        get => _canAdd;
        set
        {
            // Raises the notification only on a real change, since EvalCanAdd runs on every input
            // edit.
            if (_canAdd == value) return;
            _canAdd = value;
            OnPropertyChanged(nameof(CanAdd));
        }
    }

    public void Add()
    {
        var entry = new VodamepPreviousEntry
        {
            Field = Field,
            Value = Value,
            DateTo = DateTo.ToLocalDateEx()
        };
        // Inserts before the first stored entry with a later DateTo, keeping the list ascending by
        // date; stored entries with the same date stay ahead of the new one. Example: stored
        // DateTo days 1, 5 and 9 with a new day 5 give 1, 5, new, 9.
        for (var i = 0; i < _data.VodamepPreviousEntries.Count; i++)
        {
            if (!(_data.VodamepPreviousEntries[i].DateTo > entry.DateTo)) continue;
            _data.VodamepPreviousEntries.Insert(i, entry);
            Entries.Insert(i, entry);
            // Clearing entry marks it as inserted so the append below is skipped.
            entry = null;
            break;
        }

        if (entry is not null)
        {
            _data.VodamepPreviousEntries.Add(entry);
            Entries.Add(entry);
        }

        OnPropertyChanged(nameof(Entries));
        // Resetting the inputs leaves CanAdd false until the user fills them in again.
        DateTo = null;
        Value = string.Empty;
        Field = VodamepPreviousEntryField.Undefined;
    }

    public void Remove(VodamepPreviousEntry entry)
    {
        Entries.Remove(entry);
        _data.VodamepPreviousEntries.Remove(entry);
    }


    private void EvalCanAdd()
    {
        CanAdd = _field != VodamepPreviousEntryField.Undefined
                 && _dateTo.HasValue
                 && !string.IsNullOrEmpty(_value);
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
