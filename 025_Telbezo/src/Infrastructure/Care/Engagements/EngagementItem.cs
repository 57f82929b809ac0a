/*
 * Holds one subject's tasks for one day: an ordered array of task slots, note ids, info strings
 * and an absence flag. AddTask appends a slot and keeps slots sorted by decoded start time, and
 * SetEngaged assigns a subject to a free slot, adding a new slot first when none is free.
 * ClearEngaged undoes the assignments but keeps the slots. Each array is replaced rather than
 * changed in place, so the setters can detect changes by reference and raise property events. Two
 * items are equal when they share the entry Id and the date.
 */
using System.Collections.Frozen;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Telbezo.Common.Interval;
using Telbezo.Data;
using Telbezo.Infrastructure.Care.Engagements;

namespace Telbezo.Infrastructure.Care.Engagements
{
    /// <summary>
    /// Contiene le prestazioni per un giorno ed un soggetto
    /// </summary>
    public class EngagementItem : INotifyPropertyChanged, IEquatable<EngagementItem>
    {
        #region Costruttori
        public EngagementItem(EngagementEntry entry, DateTime date)
        {
            _infos = [];
            _engaged = [];
            _notes = [];

            Date = date;
            Entry = entry;
        }
        #endregion

        #region Proprietà
        public DateTime Date { get; }
        public EngagementEntry Entry { get; }
        /// <summary>
        /// True for at least one slot, whether or not anyone is assigned to it.
        /// </summary>
        public bool HasTask => Engaged?.Length > 0;
        public bool IsAbsent
        {
            get => _isAbsent;
            set
            {
                if (_isAbsent != value)
                {
                    _isAbsent = value;
                    RaisePropertyChanged();
                }
            }
        }
        bool _isAbsent;
        public EngagementEngaged[] Engaged
        {
            get => _engaged;
            private set
            {
                if (ReferenceEquals(_engaged, value)) return;
                // Null is stored as an empty array, so Engaged itself is never null after a set.
                _engaged = value ?? [];
                RaisePropertyChanged(nameof(HasTask));
                RaisePropertyChanged();
            }
        }
        public bool HasNote => this.Notes?.Length > 0;
        public Uid[] Notes
        {
            get => _notes;
            private set
            {
                if (!ReferenceEquals(_notes, value))
                {
                    _notes = value;
                    RaisePropertyChanged();
                    RaisePropertyChanged(nameof(HasNote));
                }
            }
        }
        public void AddNote(Uid noteId)
        {
            // Any equal id is removed before the note is appended, so it appears once, at the end.
            if (noteId != null) this.Notes = (this.Notes?.Length > 0
                ? this.Notes = this.Notes.Where(x => x != noteId).Union(new[] { noteId }).ToArray()
                : this.Notes = new[] { noteId });
        }
        public void RemoveNote(Uid noteId)
        {
            if (noteId != null) this.Notes = (this.Notes?.Length > 0
                ? this.Notes = this.Notes.Where(x => x != noteId).ToArray()
                : Array.Empty<Uid>());
        }
        public string Info => string.Join(Environment.NewLine, _infos);
        string[] _infos;
        public string[] Infos
        {
            get => _infos;
            private set
            {
                if (ReferenceEquals(_infos, value)) return;
                _infos = value ?? [];

                RaisePropertyChanged();
                RaisePropertyChanged(nameof(Info));
            }
        }
        EngagementEngaged[] _engaged;
        Uid[] _notes;
        #endregion

        #region Metodi
        public void AddInfo(string info)
        {
            // Empty strings and strings already present are ignored; otherwise a new array goes
            // through the Infos setter so events are raised.
            if (!string.IsNullOrEmpty(info) && !_infos.Contains(info))
            {
                this.Infos = _infos.Union(new[] { info }).ToArray();
            }
        }
        public void AddTask(string timing, int span, TimingContext timingCtx)
        {
            var task = new EngagementEngaged(this) { Timing = timing, Span = span };
            if (Engaged is null || Engaged.Length < 1)
            {
                Engaged = new[] { task };
            }
            else
            {
                Engaged = Engaged.Append(task)
                    .OrderBy(x => string.IsNullOrEmpty(x.Timing) ? TimeSpan.Zero : timingCtx.Info.DecodeKeyword(x.Timing).Item1)
                    .ToArray();
            }
            RaisePropertyChanged();
        }
        public EngagementEngaged SetEngaged(string timing, int span, Uid subjectId, string inital, Uid entryById, string entryBy, TimingContext timingCtx)
        {
            // A null timing is treated as untimed, so it can match slots added with string.Empty.
            timing ??= string.Empty;
            // A free slot with the same timing is chosen first, and one with the same span is
            // preferred; with free slots of span 30 and 60, a request for 60 takes the 60 one.
            var e = Engaged.Where(x => x.SubjectId == null && x.Timing == timing).OrderBy(x => x.Span == span ? 0 : 1).FirstOrDefault();
            if (e is null)
                e = Engaged.Where(x => x.SubjectId == null).FirstOrDefault();

            if (e is null)
            {
                // With no free slot, a slot with the requested timing and span is added and the
                // search runs again.
                this.AddTask(timing, span, timingCtx);
                return SetEngaged(timing, span, subjectId, inital, entryById, entryBy, timingCtx);
            }

            e.SubjectId = subjectId;
            e.Initial = inital;
            e.EntryById = entryById;
            e.EntryBy = entryBy;

            RaisePropertyChanged();

            return e;
        }
        public void ClearEngaged()
        {
            // Only assignment fields and the IsMine and IsOthers flags are reset; the slots and
            // their timing and span stay, and the item raises no event.
            foreach (var e in Engaged)
            {
                e.SubjectId = null;
                e.EntryById = null;
                e.Initial = null;
                e.EntryBy = null;
                e.IsMine = false;
                e.IsOthers = false;
            }
        }
        #endregion

        #region Eventi
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged([CallerMemberName] string propertyName = null) => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        #endregion
        #region IEquatable
        /// <summary>
        /// A null other compares against a pair of nulls and so is never equal.
        /// </summary>
        public bool Equals(EngagementItem other) => (this.Entry.Id, this.Date) == (other?.Entry.Id, other?.Date);
        public override int GetHashCode() => (Entry.Id, Date).GetHashCode();
        #endregion
    }
}
