/*
 * Wraps an EngagementItem with editable display state (timing text, span, who entered the entry
 * and for whom) and raises PropertyChanged so bound views refresh. Each setter returns early when
 * the value is unchanged. Otherwise it stores the value and also announces the computed properties
 * that read it: Info, InfoInitial and IsNotSelfInitiative. Equality and hashing use the item's
 * hash code, timing, span and the two ids; Initial, EntryBy, IsMine and IsOthers are not compared.
 */
namespace Telbezo.Infrastructure.Care.Engagements
{
    using System;
    using Telbezo.Data;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;

    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class EngagementEngaged : INotifyPropertyChanged,
        IEquatable<EngagementEngaged>
    {
        private bool _isMine;

        private bool _isOthers;

        private int _span;

        private string _timing = string.Empty;

        private Uid? _subjectId;

        private string? _initial;

        private Uid? _entryById;

        private string? _entryBy;

        public EngagementEngaged(EngagementItem item) => Item = item;

        public string Timing
        {
            get => _timing;
            set
            {
                if (string.Equals(_timing, value, StringComparison.Ordinal))
                    return;

                // A null value is stored as empty, so Timing never returns null.
                _timing = value ?? string.Empty;
                // Info is built from Timing, so its listeners must hear of the change too.
                RaisePropertyChanged("Info");
                RaisePropertyChanged("Timing");
            }
        }

        public int Span
        {
            get => _span;
            set
            {
                if (_span == value)
                    return;

                _span = value;
                RaisePropertyChanged("Info");
                RaisePropertyChanged("Span");
            }
        }

        public Uid? SubjectId
        {
            get => _subjectId;
            set
            {
                if (_subjectId == value)
                    return;

                _subjectId = value;
                // Both IsNotSelfInitiative and InfoInitial read SubjectId.
                RaisePropertyChanged("IsNotSelfInitiative");
                RaisePropertyChanged("InfoInitial");
                RaisePropertyChanged("SubjectId");
            }
        }

        public string? Initial
        {
            get => _initial;
            set
            {
                if (string.Equals(_initial, value, StringComparison.Ordinal))
                    return;

                _initial = value;
                RaisePropertyChanged("InfoInitial");
                RaisePropertyChanged(nameof(Initial));
            }
        }

        public Uid? EntryById
        {
            get => _entryById;
            set
            {
                if (_entryById == value)
                    return;

                _entryById = value;
                RaisePropertyChanged("IsNotSelfInitiative");
                RaisePropertyChanged("InfoInitial");
                RaisePropertyChanged(nameof(EntryById));
            }
        }

        public string? EntryBy
        {
            get => _entryBy;
            set
            {
                if (string.Equals(_entryBy, value, StringComparison.Ordinal))
                    return;

                _entryBy = value;
                RaisePropertyChanged("InfoInitial");
                RaisePropertyChanged(nameof(EntryBy));
            }
        }

        /// <summary>
        /// A null EntryById makes the null-coalesce yield true, which is negated to false, so an
        /// entry with no recorded author counts as self-initiated.
        /// </summary>
        public bool IsNotSelfInitiative => !(EntryById?.Equals(SubjectId) ?? true);

        public bool IsMine
        {
            get => _isMine;
            set
            {
                if (_isMine == value)
                    return;

                _isMine = value;
                RaisePropertyChanged(nameof(IsMine));
            }
        }

        public bool IsOthers
        {
            get => _isOthers;
            set
            {
                if (_isOthers == value)
                    return;

                _isOthers = value;
                RaisePropertyChanged(nameof(IsOthers));
            }
        }

        /// <summary>
        /// Span 3 with Timing "min" gives "3 min". Span 0 contributes nothing, and Trim drops the
        /// leftover space, so Timing "" gives "".
        /// </summary>
        public string Info => ((Span != 0 ? Span.ToString() : "") + " " + Timing).Trim();

        /// <summary>
        /// With EntryBy "X" and Initial "AB" this gives "(X) AB". A null EntryBy still yields "()
        /// AB".
        /// </summary>
        public string? InfoInitial => IsNotSelfInitiative ? "(" + EntryBy + ") " + Initial : Initial;

        public EngagementItem Item { get; }

        public event PropertyChangedEventHandler? PropertyChanged;

        private void RaisePropertyChanged([CallerMemberName] string? propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Items are compared by hash code, not by Equals. A null other makes the left side compare
        /// an int to null, giving false.
        /// </summary>
        public bool Equals(EngagementEngaged? other) => Item.GetHashCode() == other?.Item.GetHashCode() && Timing == other.Timing && Span == other.Span && SubjectId == other.SubjectId && EntryById == other.EntryById;

        /// <summary>
        /// Hashes the same fields that Equals compares, so equal instances hash alike.
        /// </summary>
        public override int GetHashCode() => (Item.GetHashCode(), Timing, Span, SubjectId, EntryById).GetHashCode();
    }
}
