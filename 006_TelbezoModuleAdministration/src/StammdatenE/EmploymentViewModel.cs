/*
 * Edits a list of employment periods. StartEdit keeps the given employments and fills an
 * observable list with clones of them. Selecting a period copies its dates, hours and
 * qualification into editable fields, and CanAdd and CanChange are computed from those fields.
 * Add, Change and Delete each rebuild the list through FillList and set CanReset; Add and Change
 * first cut or push overlapping periods and then call MergeEntries. Reset refills the list from
 * new clones of the kept input, and EndEdit returns copies in which an open end is stored as
 * LocalDate.MaxValue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Caliburn.Micro;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.Scopes;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Administration.StammdatenE
{
    public class EmploymentViewModel : PropertyChangedBase
    {
        private DateTime? _from;
        private DateTime? _to;
        private float? _hoursPerWorkWeek;
        private Employment _employment;
        /// <summary>
        /// Snapshot taken by StartEdit; Reset fills the list from fresh clones of it, so edits to
        /// list items do not reach it.
        /// </summary>
        private Employment[] _initialValues;
        private string _qualification;
        private bool _canReset;
        private IDictionary<string, string> _qualifications;

        public ReadOnlyObservableCollection<EmploymentListEntry> Employments
        {
            // Each get builds a new read-only wrapper over the same _employments collection, so
            // later changes to the list show through it.
            get { return new ReadOnlyObservableCollection<EmploymentListEntry>(_employments); }
        }

        public IDictionary<string, string> Qualifications
        {
            get => _qualifications;
            set => this.SetProperty(ref _qualifications, value, nameof(Qualifications));
        }

        public DateTime? From
        {
            get => _from;
            set
            {
                this.SetProperty(ref _from, value, () => From);
                // CanAdd and CanChange both read From, so they are re-raised whenever it is set.
                NotifyOfPropertyChange((Expression<Func<bool>>) (() => CanAdd));
                NotifyOfPropertyChange((Expression<Func<bool>>) (() => CanChange));
            }
        }

        public DateTime? To
        {
            get => _to;
            set
            {
                this.SetProperty(ref _to, value, () => To);
                NotifyOfPropertyChange((Expression<Func<bool>>) (() => CanAdd));
                NotifyOfPropertyChange((Expression<Func<bool>>) (() => CanChange));
            }
        }

        public float? HoursPerWorkweek
        {
            get => _hoursPerWorkWeek;
            set
            {
                this.SetProperty(ref _hoursPerWorkWeek, value, () => HoursPerWorkweek);
                NotifyOfPropertyChange((Expression<Func<bool>>) (() => CanAdd));
                NotifyOfPropertyChange((Expression<Func<bool>>) (() => CanChange));
            }
        }

        public string Qualification
        {
            get => _qualification;
            set
            {
                // CanAdd ignores Qualification, so only CanChange is re-raised, and only when
                // SetProperty reports a change.
                if (this.SetProperty(ref _qualification, value, () => Qualification))
                    NotifyOfPropertyChange((Expression<Func<bool>>) (() => CanChange));
            }
        }

        /// <summary>
        /// Adding is allowed only when no existing period with a start is selected, at least one
        /// bound is given, From lies strictly before To when both are set, and hours are given; for
        /// example, From and To both on 1 March gives false.
        /// </summary>
        public bool CanAdd
        {
            get
            {
                if (Selected?.From != null)
                    return false;

                if (!From.HasValue && !To.HasValue)
                    return false;

                if (From.HasValue && To.HasValue && From.Value >= To.Value)
                    return false;

                if (!HoursPerWorkweek.HasValue)
                    return false;

                return true;
            }
        }

        public bool CanChange
        {
            get
            {
                // A change needs a selected period that has a start.
                if (Selected?.From == null)
                    return false;

                // When From is empty, To is checked against the selected period's own start.
                if (To.HasValue && To.Value < (From ?? Selected.From.ToDateTime()))
                    return false;

                if (From.HasValue && !Selected.From.EqualsEx(From.Value))
                    return true;

                // Null ends are replaced by the max dates on both sides before comparing, so an
                // open end in the list and an empty To field are compared as max values.
                if (!(Selected.To ?? LocalDate.MaxValue).Date.EqualsEx(To?.Date ?? DateTimeHelper.MaxDate))
                    return true;

                if (HoursPerWorkweek.HasValue && Selected.HoursPerWorkweek != HoursPerWorkweek.Value)
                    return true;

                // An empty or null Qualification never counts as a change.
                if (!string.IsNullOrEmpty(Qualification) && Selected.Qualification != Qualification)
                    return true;

                return false;
            }
        }

        public bool CanReset
        {
            get => _canReset;
            set => this.SetProperty(ref _canReset, value, () => CanReset);
        }

        public Employment Selected
        {
            get => _employment;
            set
            {
                this.SetProperty(ref _employment, value, () => Selected);
                SetFromTo(_employment?.From, _employment?.To);
                // The lifted comparison is false for a null selection or for hours of 0 or less,
                // so those leave the hours field empty.
                HoursPerWorkweek = _employment?.HoursPerWorkweek > 0
                    ? _employment.HoursPerWorkweek
                    : (float?) null;
                Qualification = _employment?.Qualification;
                NotifyOfPropertyChange((Expression<Func<bool>>) (() => CanAdd));
                NotifyOfPropertyChange((Expression<Func<bool>>) (() => CanChange));
            }
        }

        private void SetFromTo
        (
            LocalDate from,
            LocalDate to
        )
        {
            // Assigning Today first means the following assignment changes the value unless the
            // target is also today, so From and To are set again for every selection.
            From = DateTime.Today;
            To = DateTime.Today;

            From = from == null ? (DateTime?) null : from.ToDateTime().Date;

            // LocalDate.MaxValue is the stored form of an open end and shows as an empty To.
            To = null == to || to == LocalDate.MaxValue ? (DateTime?) null : to.ToDateTime().Date;
        }

        public void StartEdit
        (
            IEnumerable<Employment> employments
        )
        {
            CanReset = false;
            // A null argument is treated as an empty list.
            _initialValues = employments?.ToArray() ?? Array.Empty<Employment>();
            FillList(_initialValues.Select(x => x.Clone()));
        }

        public void Reset()
        {
            CanReset = false;
            FillList(_initialValues?.Select(x => x.Clone()) ?? Array.Empty<Employment>());
        }

        private void FillList
        (
            IEnumerable<Employment> employments
        )
        {
            // Clears the date and hour fields before rebuilding; Qualification is left as it is.
            SetFromTo(null, null);
            HoursPerWorkweek = null;
            _employments.Clear();
            foreach (var entry in EmploymentListEntry.Create(employments, true, true))
                _employments.Add(entry);
        }

        /// <summary>
        /// Entries without a start are skipped, and each returned copy has a null end replaced by
        /// LocalDate.MaxValue.
        /// </summary>
        public Employment[] EndEdit() =>
            _employments.Where(x => x.Employment?.From != null)
                .Select(x => new Employment(x.Employment)
                {
                    To = x.Employment.To ?? LocalDate.MaxValue
                }).ToArray();

        private readonly ObservableCollection<EmploymentListEntry> _employments =
            new ObservableCollection<EmploymentListEntry>();

        public void Add()
        {
            if (!CanAdd)
                return;

            // A missing start becomes today and a missing end becomes the end of the largest date.
            var f = (From ?? DateTime.Today).ToLocalDateEx().Date;
            var t = (To ?? DateTime.MaxValue).ToLocalDateEx()?.DayEndDate();

            var list = Employments
                .Where(x => x.Employment?.From != null)
                .Select(x => x.Employment)
                .ToList();
            // Periods that end before the new start are kept unchanged.
            var newList = list.Where(x => x.To < f)
                .ToList();

            // Example: an existing period from 1 Jan to 31 Dec and a new one for June yield a part
            // from 1 Jan to f.Dec(), a part from t.Inc() to 31 Dec, and the new June period.
            foreach (var entry in list.Where(x => !(x.To < f) && !(x.From > t)))
            {
                // An overlapping period keeps its part before the new start and its part after
                // the new end. A period that lies entirely inside the new range is dropped.
                // When a period covers both sides, both its leading and trailing parts survive.
                if (entry.From < f)
                    newList.Add
                    (
                        new Employment
                        {
                            From = entry.From,
                            To = f.Dec(),
                            HoursPerWorkweek = entry.HoursPerWorkweek,
                            Qualification = entry.Qualification
                        }
                    );
                if (entry.To > t)
                    newList.Add
                    (
                        new Employment
                        {
                            From = t.Inc(),
                            To = entry.To,
                            HoursPerWorkweek = entry.HoursPerWorkweek,
                            Qualification = entry.Qualification
                        }
                    );
            }

            // CanAdd has already required hours; the qualification defaults to an empty string.
            newList.Add
            (
                new Employment
                {
                    From = f,
                    To = t,
                    HoursPerWorkweek = HoursPerWorkweek ?? 0,
                    Qualification = Qualification ?? string.Empty
                }
            );

            // Periods that start after the new end follow unchanged; MergeEntries then restores
            // order by start.
            newList.AddRange(list.Where(x => x.From > t));

            MergeEntries(newList);

            FillList(newList);

            CanReset = true;
        }

        public static void MergeEntries
        (
            List<Employment> list
        )
        {
            // Sorting first puts each period's direct successor next to it, which the join loop
            // relies on.
            list.Sort((e1, e2) => e1.From.CompareTo(e2.From));

            Employment remove;
            // Periods whose end is at or before their start are removed; periods with a null end
            // are kept.
            while ((remove = list.Where(x => (x.To != null) && (x.To <= x.From)).FirstOrDefault()) != null)
                list.Remove(remove);

            // i is not advanced after a join, so a chain such as A, B, C with equal hours and
            // qualification, each starting at the previous To.Inc(), collapses into one period
            // from A's start to C's end.
            for (int i = 0; i < list.Count - 1;)
                if (list[i].HoursPerWorkweek == list[i + 1].HoursPerWorkweek
                    && list[i].Qualification == list[i + 1].Qualification
                    && list[i].To != null && list[i].To.Inc() == list[i + 1].From)
                {
                    list[i].To = list[i + 1].To;
                    list.RemoveAt(i + 1);
                }
                else
                    i++;
        }

        public void Delete
        (
            EmploymentListEntry entry
        )
        {
            // Removal is by reference; when entry is null, only list items with a null Employment
            // are dropped. No merge follows.
            var newList = _employments.Select(x => x.Employment).Where(x => !ReferenceEquals(x, entry?.Employment)).ToArray();
            FillList(newList);
            CanReset = true;
        }

        public void Change()
        {
            // Only a null selection is rejected here; CanChange is not checked.
            if (Selected == null)
                return;

            // The list holds the same Employment objects as the entries, so the assignments below
            // change them in place.
            var list = _employments.Where(x => x.Employment?.From != null).Select(x => x.Employment).ToList();
            // Single throws unless Selected is exactly one of the listed objects with a start.
            var selected = list.Where(x => ReferenceEquals(x, Selected)).Single();

            // The hours are overwritten only when a value is given.
            if (HoursPerWorkweek.HasValue)
                selected.HoursPerWorkweek = HoursPerWorkweek.Value;
            if (From.HasValue)
            {
                var f = From.Value;
                var from = new LocalDate(f.Date);
                // Moving the start earlier cuts back every period whose end falls between the new
                // and old start. A period lying wholly in that range ends up with its end before
                // its start, and MergeEntries then drops it.
                if (from < selected.From)
                {
                    Employment set;
                    // Each cut end lies before from and no longer matches, so the loop ends.
                    while ((set = list.Where(x => x.To != null && x.To >= @from && x.To <= selected.From).FirstOrDefault()) != null)
                    {
                        set.To = from.Dec();
                    }
                }

                selected.From = from;
            }

            // An empty To field becomes the maximum date at day end, so the period stays
            // open-ended.
            var to = new LocalDate((To ?? DateTimeHelper.MaxDate).DayEndDate());
            // Extending the end moves the start of every later period that begins before the new
            // end to to.Inc(). A period lying wholly inside is left with its start after its end
            // and is removed by MergeEntries.
            if (to > (Selected.To ?? LocalDate.MaxValue))
            {
                Employment set;
                while ((set = list.Where(x => x.From >= (selected.To ?? LocalDate.MaxValue) && x.From < to).FirstOrDefault()) != null)
                {
                    set.From = to.Inc();
                }
            }

            selected.To = to;

            // Unlike the hours, the qualification is always written; null becomes an empty string.
            selected.Qualification = Qualification ?? string.Empty;

            MergeEntries(list);

            FillList(list);

            CanReset = true;
        }
    }
}
