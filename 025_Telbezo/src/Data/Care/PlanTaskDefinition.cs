/*
 * Wraps an editable plan task definition for binding: it reads and writes its properties, adjusts
 * the values that are written and raises PropertyChanged. Setting Interval stores a cleaned-up
 * interval text and then sets From, To and Timing again from it. Setting From moves it to the
 * interval's first date and pulls To forward to match. The shared _meChangeProperties flag stops
 * these follow-up assignments from starting the same chain again inside itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Google.Protobuf.Collections;
using Telbezo.Common.Interval;

namespace Telbezo.Data.Care
{
    public sealed partial class PlanTaskDefinition : IPlanTaskDefinitionEditable
    {
        /// <summary>
        /// Explicit interface implementation that exposes the definition's DataCollection under the
        /// IPlanTaskDefinition contract.
        /// </summary>
        IDictionary<string, string> IPlanTaskDefinition.DataCollection => DataCollection;
    }

    public class PlanTaskDefinitionEditEntry1<T> : INotifyPropertyChanged where T : IPlanTaskDefinitionEditable
    {
        private readonly LocalDate _checktoday;

        /// <summary>
        /// checktoday is the lowest date allowed for From and the reference date for interval
        /// changes; when it is null, From is not clamped and OnAfterIntervalChanged does nothing.
        /// newEntry runs that interval step once, so a fresh entry gets its dates set from its
        /// interval.
        /// </summary>
        public PlanTaskDefinitionEditEntry1(T planTaskDefinition, TimingContext timingContext, LocalDate checktoday = null, bool newEntry = false)
        {
            Definition = planTaskDefinition;

            _checktoday = checktoday;

            if (!String.IsNullOrEmpty(Timing))
            {
                // A timing that is not valid for the given context is cleared through the Timing
                // setter rather than kept.
                if (!TimingDefinition.IsValid(timingContext, Timing))
                {
                    Timing = String.Empty;
                }
            }
            

            if (newEntry)
            {
                OnAfterIntervalChanged();
            }
        }

        public T Definition { get; }

        public String Interval
        {
            get
            {
                return Definition.Interval;
            }
            set
            {
                var incrementor = !String.IsNullOrEmpty(value) ? IntervalIncrementorHelper.Create(value) : null;
                // Empty text, a null incrementor or an interval of type None are all stored as an
                // empty string.
                if (incrementor.IsNull() || incrementor.IntervalType == IntervalType.None)
                {
                    Definition.Interval = string.Empty;
                }
                else if (incrementor.IntervalType == IntervalType.Group)
                {
                    // Такой интервал может прийти потому что в TaskReferenceBook.Reasons или в TaskReferenceBook.Tasks
                    // установлен именно такой интервал
                    Definition.Interval = incrementor.GetDescription(allowDescription: false);
                }
                else
                {
                    // Any other interval type is stored exactly as the caller wrote it.
                    Definition.Interval = value;
                }

                OnPropertyChanged(nameof(Interval));

                // The new interval then resets the dates and timing that depend on it.
                OnAfterIntervalChanged();
            }
        }

        public String Timing
        {
            get
            {
                return Definition.Timing;
            }
            set
            {
                Definition.Timing = value ?? String.Empty;
                OnPropertyChanged(nameof(Timing));
            }
        }

        public LocalDate From
        {
            get
            {
                return Definition.From;
            }
            set
            {
                // A From earlier than _checktoday is raised to it; for example, with _checktoday
                // on the 10th, setting the 5th stores the 10th. Null is stored as null.
                if (value.NotNull() && _checktoday.NotNull() && value < _checktoday)
                {
                    value = _checktoday;
                }
                Definition.From = value;
                OnPropertyChanged(nameof(From));
                OnAfterFromChanged();
            }
        }

        public LocalDate To
        {
            get
            {
                return Definition.To;
            }
            set
            {
                // A To earlier than From is raised to From; for example, with From on the 10th,
                // setting the 8th stores the 10th.
                if (value.NotNull() && value < From)
                {
                    value = From;
                }
                Definition.To = value;
                OnPropertyChanged(nameof(To));
            }
        }

        private void OnAfterFromChanged()
        {
            if (_meChangeProperties)
            {
                return;
            }

            _meChangeProperties = true;
            try
            {
                if (From.NotNull())
                {
                    // From is moved to the first date the interval produces from From onward.
                    // Assigning it calls this setter again, but the guard flag makes that nested
                    // call return at once.
                    var incrementor = IntervalIncrementorHelper.Create(Interval, From, LocalDate.MaxDate);
                    if (incrementor.NotNull())
                    {
                        From = incrementor.GetDates().FirstOrDefault();
                    }
                }

                // Once From has been moved, To is pulled forward so the range stays in order.
                if (From > To)
                {
                    To = From;
                }
            }
            finally
            {
                _meChangeProperties = false;
            }
        }

        /// <summary>
        /// Re-entrancy guard shared by both follow-up methods; every path that sets it clears it
        /// again in a finally block.
        /// </summary>
        protected bool _meChangeProperties;

        protected virtual void OnAfterIntervalChanged()
        {
            if (_meChangeProperties)
            {
                return;
            }

            _meChangeProperties = true;
            try
            {
                if (_checktoday.NotNull() && !String.IsNullOrEmpty(Interval))
                {
                    // Group-like intervals have no dates or timing of their own, so all three are
                    // cleared.
                    if (IntervalIncrementorHelper.IsLikeGroupInterval(Interval))
                    {
                        From = null;
                        To = null;
                        Timing = String.Empty;
                    }
                    else
                    {
                        var incrementor = IntervalIncrementorHelper.Create(Interval, _checktoday, LocalDate.MaxDate);
                        if (incrementor.NotNull())
                        {
                            // On-demand tasks have no schedule, so both dates are cleared; the
                            // finally block still clears the guard after the early return.
                            if (incrementor.IntervalType == IntervalType.OnDemand)
                            {
                                To = null;
                                From = null;
                                return;
                            }

                            if (incrementor.IsStartDateSpecific)
                            {
                                // For intervals tied to a specific start date, From becomes the
                                // date Next gives when searching from the day before _checktoday
                                // across the whole date range.
                                var from = incrementor.Next(_checktoday.AddDays(-1), LocalDate.MinDate, LocalDate.MaxDate);
                                From = from;
                            }
                            else
                            {
                                // The guard is cleared early on purpose, so that setting From
                                // again runs OnAfterFromChanged. That moves the existing From to
                                // the new interval, clamps it to _checktoday and keeps To in
                                // order.
                                _meChangeProperties = false;
                                From = Definition.From;
                            }
                        }
                    }
                }
            }
            finally
            {
                _meChangeProperties = false;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
