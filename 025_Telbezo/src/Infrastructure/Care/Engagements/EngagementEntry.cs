/*
 * Builds and holds, for one subject, a per-day schedule of tasks taken from plan task definitions
 * over a date window, plus address and absence text shown to the user. GetItems creates one
 * EngagementItem per date and fills it with tasks from each reference's recurrence and timing, and
 * SetItems rebuilds those items and marks which days fall inside an overlapping absence. Property
 * changes are announced through INotifyPropertyChanged, and Street, City and Absences also
 * announce Info because Info is built from them. The date-taking constructor makes a one-day view
 * that shares the source entry's Id and items.
 */
using System.Collections.Frozen;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.Care;
using Telbezo.Common.Interval;

namespace Telbezo.Infrastructure.Care.Engagements
{
    /// <summary>
    /// Contiene le prestazioni per un soggetto
    /// </summary>
    public class EngagementEntry : INotifyPropertyChanged
    {
        #region Static
        /// <summary>
        /// Shared counter that gives each new entry its own Id, then advances; the one-day copy
        /// constructor reuses the source Id instead of taking a new one.
        /// </summary>
        private static long _id = 0;
        #endregion

        #region Proprietà
        public EngagementEntry(Uid subjectId, string name)
        {
            Id = _id++;
            SubjectId = subjectId;
            Name = name;
            _items = [];
        }

        public EngagementEntry(Uid subjectId
            , string name
            , IEnumerable<IPlanTaskDefinition> references
            , LocalDate from
            , LocalDate to
            , bool setSpan
            , TimingContext timingCtx)
        {
            Id = _id++;
            SubjectId = subjectId;
            Name = name;
            // Id is set before GetItems runs, so the items it creates, whose equality and hash use
            // Entry.Id, already see the final value.
            Items = GetItems(references, from, to, setSpan, timingCtx);
        }
        public long Id { get; }
        public Uid SubjectId { get; }
        public string Name { get; }
        #endregion

        #region Campi privati
        string _absences;
        string _street;
        string _city;
        string _badge;
        EngagementItem[] _items = [];
        #endregion

        #region Properties
        public string Info
        {
            get
            {
                // Absences, street and city go one per line, and null or empty parts are skipped;
                // with no absences and only a city set, Info is just the city.
                return string.Join(Environment.NewLine, new[]
                {
                    _absences,
                    _street,
                    _city
                }.Where(x => !string.IsNullOrEmpty(x)));
            }
        }
        public string Street
        {
            get => _street;
            set
            {
                if (_street != value)
                {
                    _street = value;

                    // Info is derived from this field, so listeners are told about both
                    // properties.
                    RaisePropertyChanged();
                    RaisePropertyChanged(nameof(this.Info));
                }
            }
        }
        public string City
        {
            get => _city;
            set
            {
                if (_city != value)
                {
                    _city = value;

                    RaisePropertyChanged();
                    RaisePropertyChanged(nameof(this.Info));
                }
            }
        }
        public string Absences
        {
            get => _absences;
            set
            {
                if (_absences != value)
                {
                    _absences = value;

                    RaisePropertyChanged();
                    RaisePropertyChanged(nameof(this.Info));
                }
            }
        }
        public string Badge
        {
            get => _badge;
            set
            {
                // A null badge is stored as an empty string, so setting null when the badge is
                // already empty raises no event.
                if (string.Equals(_badge, value)) return;
                if (_badge != (value ?? string.Empty))
                {
                    _badge = value ?? string.Empty;

                    RaisePropertyChanged();
                }
            }
        }
        public EngagementItem[] Items
        {
            get => _items;
            private set
            {
                // Items is only ever replaced as a whole array, and an event is raised only when a
                // different array reference arrives.
                if (ReferenceEquals(_items, value)) return;

                _items = value;

                RaisePropertyChanged();
            }
        }
        #endregion

        #region Metodi
        public EngagementEntry(EngagementEntry entry, DateTime date)
        {
            Id = entry.Id;
            SubjectId = entry.SubjectId;
            Name = entry.Name;
            // The date must match exactly, time part included, and the kept items are the source
            // entry's own objects, which still point to that entry as Entry.
            Items = entry.Items.Where(x => x.Date == date).ToArray();

            // Absence text is carried over only if at least one kept day is marked absent;
            // otherwise the one-day view shows none.
            Absences = string.IsNullOrEmpty(entry.Absences)
                || !Items.Where(x => x.IsAbsent).Any()
                    ? string.Empty
                    : entry.Absences;
        }
        #endregion

        #region Eventi
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Internal Use Only
        public void ResetSubjectEngagements()
        {
            // Each day's task slots are kept; only who is assigned to them is cleared.
            foreach (var item in Items) item.ClearEngaged();
        }

        public void SetItems(IEnumerable<IPlanTaskDefinition> references, LocalDate from, LocalDate to, bool setSpan, IEnumerable<AbsencesEntry> absences, TimingContext timingCtx)
        {
            var items = GetItems(references, from, to, setSpan, timingCtx);
            
            // An absence overlaps the window when it starts on or before to and ends on or after
            // from, and a null bound counts as open, so an absence with no To that began before
            // from still overlaps.
            var overlappingAbsences = absences.Where(x => { return (x.From == null || x.From <= to) && (x.To == null || x.To >= from); }).ToArray();
            if (overlappingAbsences.Length > 0)
            {
                // Absences lists the keywords of the overlapping absences. When none overlaps, it
                // is cleared below.
                Absences = string.Join(", ", overlappingAbsences.Select(x => x.Keyword));

                foreach (var item in items)
                {
                    // Items are new, so IsAbsent starts false and is set only for days inside at
                    // least one absence, bounds included.
                    item.IsAbsent = overlappingAbsences.Where(x => (x.From == null || item.Date >= x.From.ToDateTime())
                        && (x.To == null || item.Date <= x.To.ToDateTime())).Any();
                }
            }
            else Absences = string.Empty;
            Items = items;
            
            RaisePropertyChanged(nameof(Items));
        }

        private EngagementItem[] GetItems(IEnumerable<IPlanTaskDefinition> references, LocalDate from, LocalDate to, bool setSpan, TimingContext timingCtx)
        {
            // One item per date of the range, each starting with no tasks.
            var items = new DateRange(from, to).GetEnum().Select(x => new EngagementItem(this, x.ToDateTime())).ToArray();
            foreach (var @ref in references)
            {
                // The reference's own From and To shape the recurrence, and GetDates keeps only
                // the dates inside the requested window.
                var dates = @ref.Interval.Create(@ref.From,@ref.To)
                    .GetDates(from, to);
                
                foreach (var date in dates)
                {
                    var item = items.Where(x => x.Date == date.Date.ToDateTime()).FirstOrDefault();
                    
                    if (!string.IsNullOrEmpty(@ref.Timing))
                    {
                        var any = false;
                        
                        // Each timing the parser yields becomes its own task; a reference with two
                        // timings that recurs on three dates adds six tasks.
                        foreach (var timing in timingCtx.Parser.Pretty(@ref.Timing))
                        {
                            any = true;
                            // The reference's span is used only when setSpan is true; otherwise
                            // every task gets span 0.
                            item.AddTask(timing, setSpan ? @ref.GetSpan() : 0, timingCtx);
                        }
                        
                        // A timing that parses to nothing still adds one untimed task, so the
                        // reference is not dropped for that date.
                        if (!any) item.AddTask(string.Empty, setSpan ? @ref.GetSpan() : 0, timingCtx);
                    }
                    else item.AddTask(string.Empty, setSpan ? @ref.GetSpan() : 0, timingCtx);
                }
            }
            return items;
        }
        #endregion
    }
}
