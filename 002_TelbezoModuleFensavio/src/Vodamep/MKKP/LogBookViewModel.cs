/*
 * Presents one month of a LogBook as editable day rows and writes edits back into it. SetData
 * builds the rows from the stored entries, one or more per calendar day, and hooks each row's
 * change event; Entry_PropertyChanged then rebuilds the stored entry list from every row that
 * holds data and calls SetSums, which totals SpanSum into Sum and Span into SumDok and exposes
 * their difference. Until SetData runs, Entries is empty. The column headers come from the name
 * arrays given to the constructor.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Telbezo.Data;
using Telbezo.Data.Fensavio;

namespace Telbezo.Module.Fensavio.Vodamep.MKKP;

public class LogBookViewModel : Caliburn.Micro.Screen
{
    private LogBook _data;
    private int _sum;
    private int _sumDok;
    private readonly string[] _timesNames;
    private readonly string[] _distanceNames;

    /// <summary>
    /// Null name arrays are replaced by empty ones so the header properties below can test Length
    /// without a null check.
    /// </summary>
    public LogBookViewModel(string[] timesNames, string[] distanceNames)
    {
        _timesNames = timesNames ?? Array.Empty<string>();
        _distanceNames = distanceNames ?? Array.Empty<string>();
        Entries = new ObservableCollection<Entry>();
    }

    /// <summary>
    /// Each header property returns the name at its position, or an empty string when the array is
    /// too short; for example, a two-element times array leaves TimeName3 and TimeName4 empty.
    /// </summary>
    public string TimeName1
    {
        get
        {
            if (_timesNames.Length < 1) return string.Empty;
            return _timesNames[0];
        }
    }

    public string TimeName2
    {
        get
        {
            if (_timesNames.Length < 2) return string.Empty;
            return _timesNames[1];
        }
    }

    public string TimeName3
    {
        get
        {
            if (_timesNames.Length < 3) return string.Empty;
            return _timesNames[2];
        }
    }

    public string TimeName4
    {
        get
        {
            if (_timesNames.Length < 4) return string.Empty;
            return _timesNames[3];
        }
    }

    public string DistanceName
    {
        get
        {
            if (_distanceNames.Length < 1) return string.Empty;
            return _distanceNames[0];
        }
    }

    public string Distance2Name
    {
        get
        {
            if (_distanceNames.Length < 2) return string.Empty;
            return _distanceNames[1];
        }
    }

    public ObservableCollection<Entry> Entries { get; }

    public LogBook Data => _data;

    public DateTime Today => DateTime.Today;

    public int SumDok
    {
        get => _sumDok;
        private set
        {
            if (_sumDok == value) return;
            _sumDok = value;
            NotifyOfPropertyChange(nameof(SumDok));
        }
    }

    /// <summary>
    /// Because Sum counts Span plus the four times for each row and SumDok counts Span alone, the
    /// difference is the total of Time1 to Time4. It has no setter, so SetSums raises its change
    /// notification explicitly.
    /// </summary>
    public int SumDiff => Sum - SumDok;

    public int Sum
    {
        get => _sum;
        private set
        {
            if (_sum == value) return;
            _sum = value;
            NotifyOfPropertyChange(nameof(Sum));
        }
    }

    public void SetData(LogBook data)
    {
        _data = data;
        // Walks every day from the first to the last of the data's month; a day with two stored
        // entries gets two rows, and a day with none gets one blank row so every date can be
        // filled in.
        foreach (var day in new DateRange(new LocalDate(_data.Year, _data.Month, 1), new LocalDate(_data.Year, _data.Month, 1).LastDateInMonth()).GetEnum())
        {
            var e = _data.Entries
                .Where(x => x.Date.Date == day)
                .Select(x => new Entry
                {
                    Date = x.Date.ToDateTime(),
                    Time1 = x.Time1,
                    Time2 = x.Time2,
                    Time3 = x.Time3,
                    Time4 = x.Time4,
                    Distance = x.Distance,
                    Distance2 = x.Distance2,
                    Comment = x.Comment,
                })
                .ToArray();
            if(e.Any())
                foreach (var entry in e)
                {
                    // Subscribing each row lets edits in the grid flow back into the LogBook
                    // through Entry_PropertyChanged.
                    entry.PropertyChanged += Entry_PropertyChanged;
                    Entries.Add(entry);
                }
            else
            {
                var entry = new Entry
                {
                    Date = day.ToDateTime(),
                };
                entry.PropertyChanged += Entry_PropertyChanged;
                Entries.Add(entry);
            }
        }

        SetSums();
    }

    internal void SetSums()
    {
        // Rows whose SpanSum or Span is null are skipped, so blank days add nothing to the totals.
        Sum = Entries
            .Select(x => x.SpanSum)
            .Where(x => x.HasValue)
            .Select(x => x.Value)
            .Sum();

        SumDok = Entries
            .Select(x => x.Span)
            .Where(x => x.HasValue)
            .Select(x => x.Value)
            .Sum();

        NotifyOfPropertyChange(nameof(SumDiff));
    }

    private void Entry_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only edits to the times, distances or comment rewrite the data; changes to Date or Span
        // end here without touching the LogBook or the sums.
        if (e.PropertyName != nameof(Entry.Time1)
            && e.PropertyName != nameof(Entry.Time2)
            && e.PropertyName != nameof(Entry.Time3)
            && e.PropertyName != nameof(Entry.Time4)
            && e.PropertyName != nameof(Entry.Distance)
            && e.PropertyName != nameof(Entry.Distance2)
            && e.PropertyName != nameof(Entry.Comment)) return;
        // A row is kept only if at least one time or distance is non-zero or the comment is
        // non-empty, so blank day rows are not stored.
        var entries = Entries
            .Where(x => (x.Time1.HasValue && x.Time1 != 0)
                        || (x.Time2.HasValue && x.Time2 != 0)
                        || (x.Time3.HasValue && x.Time3 != 0)
                        || (x.Time4.HasValue && x.Time4 != 0)
                        || (x.Distance.HasValue && x.Distance != 0)
                        || (x.Distance2.HasValue && x.Distance2 != 0)
                        || !string.IsNullOrEmpty(x.Comment))
            ;
        // The stored list is rebuilt from all rows on every edit rather than patched, ordered by
        // date, with null numbers written as 0 and a null comment as an empty string.
        _data.Entries.Clear();
        _data.Entries.AddRange(entries
            .OrderBy(x => x.Date)
            .Select(x => new LogBookEntry
            {
                Date = x.Date.ToLocalDateEx(),
                Time1 = x.Time1.GetValueOrDefault(),
                Time2 = x.Time2.GetValueOrDefault(),
                Time3 = x.Time3.GetValueOrDefault(),
                Time4 = x.Time4.GetValueOrDefault(),
                Distance = x.Distance.GetValueOrDefault(),
                Distance2 = x.Distance2.GetValueOrDefault(),
                Comment = x.Comment ?? string.Empty,
            }));
        // Data is the same object, but the notification tells listeners its content changed.
        NotifyOfPropertyChange(nameof(Data));
        SetSums();
    }

    /// <summary>
    /// Row model for one log book line; setters raise change events only on real changes, and the
    /// four times and two distances store 0 as null.
    /// </summary>
    public class Entry : INotifyPropertyChanged
    {
        public DateTime Date
        {
            get => _date;
            set
            {
                if (_date == value) return;
                _date = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Null only when Span and all four times are null; otherwise nulls count as 0. Example:
        /// Span 30, Time1 10 and Time3 5 give 45.
        /// </summary>
        public int? SpanSum
        {
            get
            {
                if (Span is null
                    && Time1 is null
                    && Time2 is null
                    && Time3 is null
                    && Time4 is null)
                    return null;
                return Span.GetValueOrDefault()
                       + Time1.GetValueOrDefault()
                       + Time2.GetValueOrDefault()
                       + Time3.GetValueOrDefault()
                       + Time4.GetValueOrDefault()
                    ;
            }
        }

        public int? Span
        {
            get => _span;
            set
            {
                if (_span == value) return;
                _span = value;
                RaisePropertyChanged();
                // SpanSum is computed, so each setter feeding it raises its notification too.
                RaisePropertyChanged(nameof(SpanSum));
            }
        }

        public int? Time1
        {
            get => _time1;
            set
            {
                // Zero is stored as null, so setting 0 on an empty cell is no change and raises
                // nothing; once Span and the other times are null as well, SpanSum becomes null.
                value = value == 0
                    ? null
                    : value;
                if (_time1 == value) return;
                _time1 = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(SpanSum));
            }
        }

        public int? Time2
        {
            get => _time2;
            set
            {
                value = value == 0
                    ? null
                    : value;
                if (_time2 == value) return;
                _time2 = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(SpanSum));
            }
        }

        public int? Time3
        {
            get => _time3;
            set
            {
                value = value == 0
                    ? null
                    : value;
                if (_time3 == value) return;
                _time3 = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(SpanSum));
            }
        }

        public int? Time4
        {
            get => _time4;
            set
            {
                value = value == 0
                    ? null
                    : value;
                if (_time4 == value) return;
                _time4 = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(SpanSum));
            }
        }

        public int? Distance
        {
            get => _distance;
            set
            {
                // Distances follow the same zero-to-null rule but do not feed SpanSum.
                value = value == 0
                    ? null
                    : value;
                if (_distance == value) return;
                _distance = value;
                RaisePropertyChanged();
            }
        }

        public int? Distance2
        {
            get => _distance2;
            set
            {
                value = value == 0
                    ? null
                    : value;
                if (_distance2 == value) return;
                _distance2 = value;
                RaisePropertyChanged();
            }
        }


        public string Comment
        {
            get => _comment;
            set
            {
                if (_comment == value) return;
                _comment = value;
                RaisePropertyChanged();
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private DateTime _date;
        private int? _time1;
        private int? _time2;
        private int? _time3;
        private int? _time4;
        private int? _distance;
        private int? _distance2;
        private string _comment;
        private int? _span;
    }
}
