/*
 * Edit wrapper around a plan task definition. Each property writes straight through to Definition
 * and raises PropertyChanged. Setting Interval normalises the text, then may clear or re-derive
 * From, To and Timing from a reference day. Setting From clamps it to that day, snaps it to the
 * first date the interval produces, and pushes To forward. The _meChangeProperties flag lets only
 * one cascade run at a time, so the nested setter calls made inside a cascade do not start
 * another.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Telbezo.Common.Interval;
using Telbezo.Data.Care;

namespace Telbezo.Data.DM;

public class PlanTaskDefinitionEditEntry1<T> : INotifyPropertyChanged where T : IPlanTaskDefinitionEditable {
    /// <summary>
    /// Reference day. When null, From is not clamped and Interval changes do not reset any dates.
    /// </summary>
    readonly LocalDate _checktoday;
    /// <summary>
    /// Set while a cascade runs. The nested From, To and Timing assignments then skip their
    /// follow-up logic and do not recurse.
    /// </summary>
    protected bool _meChangeProperties;
    /// <summary>
    /// Timing text as stored before the constructor blanks it. The derived entry reads it
    /// afterwards.
    /// </summary>
    protected readonly string _loadedTiming;

    public PlanTaskDefinitionEditEntry1(T planTaskDefinition, LocalDate checktoday = null, bool newEntry = false) {
        Definition = planTaskDefinition;
        _checktoday = checktoday;

        // An unreadable timing is blanked on load. The derived entry keeps the raw text, read
        // here first.
        _loadedTiming = Timing;
        // An empty timing is kept as it is. Only non-empty text that fails validation is cleared.
        if (!string.IsNullOrEmpty(Timing) && !TimingDefinition.IsValid(Timing))
            Timing = string.Empty;

        // Only new entries get dates derived from the interval at construction. Loaded entries
        // keep their stored dates.
        if (newEntry)
            OnAfterIntervalChanged();
    }

    public T Definition { get; }

    public string Interval {
        get => Definition.Interval;
        set {
            var incrementor = !string.IsNullOrEmpty(value) ? IntervalIncrementorHelper.Create(value) : null;

            // Unparseable or no-interval text is stored as empty, a group interval is replaced by
            // its description, and anything else is stored as given. The cascade runs even when
            // the value did not change.
            if (incrementor is null || incrementor.IntervalType is IntervalType.NoInterval) {
                Definition.Interval = string.Empty;
            } else if (incrementor.IntervalType is IntervalType.Group) {
                Definition.Interval = incrementor.GetDescription();
            } else {
                Definition.Interval = value;
            }
            OnPropertyChanged();
            OnAfterIntervalChanged();
        }
    }

    public string Timing {
        get => Definition.Timing;
        set {
            // Null is stored as an empty string.
            Definition.Timing = value ?? string.Empty;
            OnPropertyChanged();
        }
    }

    public LocalDate From {
        get => Definition.From;
        set {
            // For example, with checktoday on the 10th, assigning the 5th stores the 10th. Null is
            // stored as given.
            if (value != null && _checktoday != null && value < _checktoday)
                value = _checktoday;

            Definition.From = value;
            OnPropertyChanged();
            OnAfterFromChanged();
        }
    }

    public LocalDate To {
        get => Definition.To;
        set {
            if (value != null && value < From)
                value = From;

            Definition.To = value;
            OnPropertyChanged();
        }
    }

    void OnAfterFromChanged() {
        if (_meChangeProperties)
            return;

        _meChangeProperties = true;

        try {
            if (From != null) {
                // This iterates the interval's dates from From onward and takes the first. If no
                // date is produced, FirstOrDefault assigns the default. The nested assignment
                // still clamps but does not re-enter this method.
                var it = IntervalIncrementorHelper.Create(Interval, From, LocalDate.MaxDate);
                if (it != null)
                    From = it.GetDates().FirstOrDefault();
            }

            if (From > To)
                To = From;
        } finally {
            // The guard is cleared even if a helper throws, so later edits are not silently
            // ignored.
            _meChangeProperties = false;
        }
    }

    void OnAfterIntervalChanged() {
        if (_meChangeProperties)
            return;

        _meChangeProperties = true;

        try {
            if (_checktoday != null && !string.IsNullOrEmpty(Interval)) {
                // A group-like interval carries no dates or timing of its own, so all three are
                // cleared. The return still passes through finally.
                if (IntervalIncrementorHelper.IsLikeGroupInterval(Interval)) {
                    From = null;
                    To = null;
                    Timing = string.Empty;

                    return;
                }

                var incrementor = IntervalIncrementorHelper.Create(Interval, _checktoday, LocalDate.MaxDate);

                if (incrementor != null) {
                    // A single-time interval keeps no date range.
                    if (incrementor.IntervalType == IntervalType.SingleTime) {
                        To = null;
                        From = null;

                        return;
                    }

                    if (incrementor.IsStartDateSpecific) {
                        // The search starts the day before checktoday, so checktoday itself can be
                        // the result when Next returns the first date after its first argument.
                        var first = incrementor.Next(_checktoday.AddDays(-1), LocalDate.MinDate, LocalDate.MaxDate);
                        From = first;
                    } else {
                        // The guard is dropped early so that reassigning the current From runs the
                        // full setter cascade. A stored start before checktoday is clamped,
                        // snapped to the interval and then pushes To forward.
                        _meChangeProperties = false;
                        From = Definition.From;
                    }
                }
            }
        } finally {
            _meChangeProperties = false;
        }
    }

    #region INotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string propertyName = null) {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
}
