/*
 * Holds the bindable filter state for a code summary query and keeps pairs of options consistent
 * while they change. Client and employee selection exclude each other, and clearing one drops its
 * id; From and To pull each other so From never ends after To; the palliative and oncological
 * filters exclude each other; FilterLvOr is only a view of FilterLvAnd. Each selectable code entry
 * forwards its own change as a change of FilterThisLvs.
 */
using System.Linq;
using Telbezo.Data;
using Telbezo.Data.LVCode.HKP;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Fensavio
{
    public class LVCodeSummaryQuerySettings : NotifyPropertyChangedBase
    {
        private bool _selectClient;
        private bool _selectEmployee;
        private LocalDate _from;
        private LocalDate _to;
        private Uid _employeeID;
        private Uid _clientID;
        private bool _filterLvs;
        private bool _filterLvAnd;
        private bool _filterPalliative;
        private bool _filterOncological;
        private bool _filterLabel;
        private string _selectedLabel;
        private string[] _labels;
        private bool _isFilterOncologicalVisible;

        public LVCodeSummaryQuerySettings() 
        {
            // Starts on today's range: From is set first, then To is set to the end of that day.
            From = LocalDate.Today;
            To = From.DayEndDate();

            // One entry per key of LV_LPList, sorted by key; the set of selectable codes is fixed
            // at construction.
            FilterThisLvs = LV_LPList.Instance.Entries.Select(x => new SelectableEntity<string>(x.Key)).OrderBy(x => x.Entity).ToArray();
            foreach (var filterThisLv in FilterThisLvs)
            {
                filterThisLv.PropertyChanged += FilterThisLv_PropertyChanged;
            }
        }

        public bool SelectClient  
        {
            get { return _selectClient; }
            set
            {
                // SetProperty returns true only on an actual change, so the follow-up rules run
                // once per change: turning client selection on switches employee selection off,
                // and turning it off clears ClientID.
                if (SetProperty(ref _selectClient, value, () => SelectClient))
                {
                    if (SelectClient && SelectEmployee)
                    {
                        SelectEmployee = false;
                    }
                    if (!SelectClient && ClientID != null)
                    {
                        ClientID = null;
                    }
                }
            }
        }

        public bool SelectEmployee 
        {
            get { return _selectEmployee; }
            set
            {
                if (SetProperty(ref _selectEmployee, value, () => SelectEmployee))
                {
                    // Mirror of SelectClient: turning SelectEmployee on while SelectClient is on
                    // switches SelectClient off, whose setter then also clears ClientID; the
                    // nested call finds both flags settled, so the setters do not loop.
                    if (SelectClient && SelectEmployee)
                    {
                        SelectClient = false;
                    }
                    if (!SelectEmployee && EmployeeID != null)
                    {
                        EmployeeID = null;
                    }
                }
            }
        }

        public LocalDate From
        {
            get { return _from; }
            set
            {
                // Moving From past To drags To along: with To on day 5, setting From to day 8 also
                // sets To to day 8, and the inner To setter then stops because To is no longer
                // before From.
                if (SetProperty(ref _from, value, () => From) && (From > To))
                {
                    To = From;
                }
            }
        }

        public LocalDate To
        {
            get { return _to; }
            set
            {
                // Moving To before From pulls From back to To's Date part; the inner From setter
                // then finds From not after To and stops.
                if (SetProperty(ref _to, value, () => To) && (To < From))
                {
                    From = To.Date;
                }
            }
        }

        public Uid EmployeeID
        {
            get { return _employeeID; }
            set { SetProperty(ref _employeeID, value, () => EmployeeID); }
        }

        public Uid ClientID 
        {
            get { return _clientID; }
            set { SetProperty(ref _clientID, value, () => ClientID); }
        }

        public bool FilterLvs
        {
            get { return _filterLvs; }
            set { SetProperty(ref _filterLvs, value, () => FilterLvs); }
        }

        public bool FilterLvAnd
        {
            get { return _filterLvAnd; }
            set 
            {
                if (SetProperty(ref _filterLvAnd, value, () => FilterLvAnd))
                {
                    // FilterLvOr has no field of its own, so its change is raised here whenever
                    // FilterLvAnd changes.
                    this.NotifyOfPropertyChange(nameof(FilterLvOr));
                }
            }
        }

        public bool FilterLvOr 
        {
            get { return !_filterLvAnd; }
            set
            {
                // Writes only when the value differs, going through FilterLvAnd so both
                // notifications fire; since FilterLvAnd starts false, OR is the initial mode.
                if (_filterLvAnd != !value)
                {
                    FilterLvAnd = !value;
                }
            }
        }

        public SelectableEntity<string>[] FilterThisLvs { get; }

        public bool FilterPalliative
        {
            get { return _filterPalliative; }
            set 
            {
                // Direct field writes with explicit notifications: switching palliative on while
                // oncological is on clears oncological and raises its change before palliative's
                // own.
                if (_filterPalliative != value)
                {
                    _filterPalliative = value;
                    if (_filterPalliative && _filterOncological)
                    {
                        _filterOncological = false;
                        this.NotifyOfPropertyChange(nameof(FilterOncological));
                    }
                    this.NotifyOfPropertyChange(nameof(FilterPalliative));
                }
            }
        }

        public bool FilterOncological
        {
            get { return _filterOncological; }
            set 
            {
                if (_filterOncological != value)
                {
                    // Mirror of FilterPalliative: switching oncological on clears palliative;
                    // setting either flag to false never touches the other.
                    _filterOncological = value;
                    if (_filterOncological && _filterPalliative)
                    {
                        _filterPalliative = false;
                        this.NotifyOfPropertyChange(nameof(FilterPalliative));
                    }
                    this.NotifyOfPropertyChange(nameof(FilterOncological));
                }
            }
        }

        public bool IsFilterOncologicalVisible
        {
            get { return _isFilterOncologicalVisible; }
            set { SetProperty(ref _isFilterOncologicalVisible, value, () => IsFilterOncologicalVisible); }
        }

        public bool FilterLabel
        {
            get { return _filterLabel; }
            set { SetProperty(ref _filterLabel, value, () => FilterLabel); }
        }

        public string SelectedLabel
        {
            get { return _selectedLabel; }
            set { SetProperty(ref _selectedLabel, value, () => SelectedLabel); }
        }

        public string[] Labels
        {
            get { return _labels; }
            set { SetProperty(ref _labels, value, () => Labels); }
        }

        private void FilterThisLv_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) 
        {
            // Raises a change of the whole FilterThisLvs array whenever any entry reports any
            // property change, so listeners bound to the array also see per-entry toggles.
            NotifyOfPropertyChange(() => FilterThisLvs);
        }
    }
}
