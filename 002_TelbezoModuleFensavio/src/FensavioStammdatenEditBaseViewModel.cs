/*
 * Backs an edit screen for one FensavioStammdaten record: its properties read from and write
 * straight into the record held in _dataObject, raising change notifications for the view.
 * StartEdit must run first. It picks the diagnosis section from the tenant type and binds the
 * record. It then normalizes the care allowances, builds the diagnosis checklists and evaluates
 * the insurance-number warning. Care allowance changes go through a separate editor object:
 * ChangeCareAllowance or AddCareAllowance opens it, and CommitChangeCareAllowance or
 * CancelChangeCareAllowance closes it and re-sorts the list. Diagnosis checkboxes write back into
 * the record through PropertyChanged handlers attached to each checklist entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Fensavio;
using Telbezo.Data.DataObject;
using IDataObject = Telbezo.Data.DataObject.IDataObject;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Fensavio
{
    /// <summary>
    /// Until StartEdit binds a record, _dataObject is null: the property getters return empty or
    /// None values and the setters ignore input.
    /// </summary>
    public class FensavioStammdatenEditBaseViewModel : ScreenTD,
        IDataObjectEditVM
    {
        private readonly IAuthenticationContext _authenticationContext;
        private readonly IInformationProviderFactory _informationProviderFactory;
        private readonly IDialogManager _dialogManager;

        /// <summary>
        /// The record being edited. It is set only by StartEdit and shared by every property,
        /// command and handler in this class; derived classes also read it.
        /// </summary>
        protected FensavioStammdaten _dataObject;

        private bool _showWarningSV = false;
        /// <summary>
        /// Editor for one care allowance entry; null while no entry is being edited.
        /// </summary>
        private SetCareAllowanceDateViewModel _setCareAllowanceDateVM;
        /// <summary>
        /// Same list instance as the record's CareAllowances, published after SetCareAllowance has
        /// filtered and sorted it.
        /// </summary>
        private IReadOnlyList<CareAllowanceEntry> _careAllowances;
        /// <summary>
        /// Same list instance as the record's MkkpDiagnoses, that is, the groups currently
        /// selected.
        /// </summary>
        private IReadOnlyList<MkkpDiagnosisGroup> _mkkpDiagnoses;
        /// <summary>
        /// Checklist with one entry per MkkpDiagnosisGroup except None; it is built once and
        /// afterwards only resynchronized with the record.
        /// </summary>
        private SelectableEntity<MkkpDiagnosisGroup>[] _mkkpDiagnoses2;
        private IReadOnlyList<ValmetraDiagnosisGroup> _valmetraDiagnoses;
        /// <summary>
        /// VALMETRA counterpart of the MKKP checklist, built and resynchronized the same way.
        /// </summary>
        private SelectableEntity<ValmetraDiagnosisGroup>[] _valmetraDiagnoses2;

        public FensavioStammdatenEditBaseViewModel(IAuthenticationContext authenticationContext, IInformationProviderFactory informationProviderFactory, IDialogManager dialogManager)
        {
            _authenticationContext = authenticationContext;
            _informationProviderFactory = informationProviderFactory;
            _dialogManager = dialogManager;

            IsMkkp = true; // Fallback in case principal cannot be loaded
            IsValmetra = true; // Fallback in case principal cannot be loaded
        }

        public SetCareAllowanceDateViewModel SetCareAllowanceDateVM
        {
            get { return _setCareAllowanceDateVM; }
            set
            {
                _setCareAllowanceDateVM = value;
                NotifyOfPropertyChange(() => SetCareAllowanceDateVM);
            }
        }

        public IReadOnlyList<CareAllowanceEntry> CareAllowances
        {
            get { return _careAllowances; }
            private set
            {
                _careAllowances = value;
                NotifyOfPropertyChange(() => CareAllowances);
            }
        }

        public IReadOnlyList<MkkpDiagnosisGroup> MkkpDiagnoses
        {
            get { return _mkkpDiagnoses; }
            private set
            {
                _mkkpDiagnoses = value;
                NotifyOfPropertyChange(() => MkkpDiagnoses);
            }
        }

        public SelectableEntity<MkkpDiagnosisGroup>[] MkkpDiagnoses2
        {
            get { return _mkkpDiagnoses2; }
            private set
            {
                _mkkpDiagnoses2 = value;
                NotifyOfPropertyChange(() => MkkpDiagnoses2);
            }
        }

        public IReadOnlyList<ValmetraDiagnosisGroup> ValmetraDiagnoses
        {
            get { return _valmetraDiagnoses; }
            private set
            {
                _valmetraDiagnoses = value;
                NotifyOfPropertyChange(() => ValmetraDiagnoses);
            }
        }

        public SelectableEntity<ValmetraDiagnosisGroup>[] ValmetraDiagnoses2
        {
            get { return _valmetraDiagnoses2; }
            private set
            {
                _valmetraDiagnoses2 = value;
                NotifyOfPropertyChange(() => ValmetraDiagnoses2);
            }
        }


        public string VersicherungsNummer
        {
            get { return _dataObject?.VersicherungsNummer ?? String.Empty; }
            set
            {
                // Setters of this kind write only when a record is bound and the new value
                // differs. A null input is stored as an empty string, and getters map a missing
                // record or null field to an empty string.
                if (_dataObject != null && _dataObject.VersicherungsNummer != value)
                {
                    _dataObject.VersicherungsNummer = value ?? String.Empty;

                    NotifyOfPropertyChange(() => VersicherungsNummer);

                    // A new insurance number re-runs the birth-date check so ShowWarningSV follows
                    // it.
                    EvalSVNummer();
                }
            }
        }

        public string Versicherung
        {
            get { return _dataObject?.Versicherung ?? String.Empty; }
            set
            {
                if (_dataObject != null && _dataObject.Versicherung != value)
                {
                    _dataObject.Versicherung = value ?? String.Empty;

                    NotifyOfPropertyChange(() => Versicherung);
                }
            }
        }

        public string Staatsbuergerschaft
        {
            get { return _dataObject?.Staatsbuergerschaft ?? String.Empty; }
            set
            {
                if (_dataObject != null && _dataObject.Staatsbuergerschaft != value)
                {
                    _dataObject.Staatsbuergerschaft = value ?? String.Empty;

                    NotifyOfPropertyChange(() => Staatsbuergerschaft);
                }
            }
        }


        /// <summary>
        /// Exposed as DateTime? for date pickers but stored as LocalDate. The change check and the
        /// write both use the converted value, and a change also re-runs the insurance-number
        /// warning check.
        /// </summary>
        public DateTime? Geburtsdatum
        {
            get { return _dataObject?.Geburtsdatum?.ToDateTime(); }
            set
            {
                LocalDate date = value.ToLocalDateEx();
                if (_dataObject != null && _dataObject.Geburtsdatum != date)
                {
                    _dataObject.Geburtsdatum = date;

                    NotifyOfPropertyChange(() => Geburtsdatum);

                    EvalSVNummer();
                }
            }
        }

        /// <summary>
        /// Without a bound record the referrer reads as None.
        /// </summary>
        public MkkpReferrer MkkpReferrer
        {
            get { return _dataObject?.MkkpReferrer ?? MkkpReferrer.None; }
            set
            {
                if (_dataObject != null && _dataObject.MkkpReferrer != value)
                {
                    _dataObject.MkkpReferrer = value;

                    NotifyOfPropertyChange(() => MkkpReferrer);
                }
            }
        }

        public ValmetraReferrer ValmetraReferrer
        {
            get { return _dataObject?.ValmetraReferrer ?? ValmetraReferrer.None; }
            set
            {
                if (_dataObject != null && _dataObject.ValmetraReferrer != value)
                {
                    _dataObject.ValmetraReferrer = value;

                    NotifyOfPropertyChange(() => ValmetraReferrer);
                }
            }
        }

        public string OtherReferrer
        {
            get { return _dataObject?.OtherReferrer ?? String.Empty; }
            set
            {
                if (_dataObject != null && _dataObject.OtherReferrer != value)
                {
                    _dataObject.OtherReferrer = value ?? String.Empty;

                    NotifyOfPropertyChange(() => OtherReferrer);
                }
            }
        }
  
        public string HospitalDoctor
        {
            get { return _dataObject?.HospitalDoctor ?? String.Empty; }
            set
            {
                if (_dataObject != null && _dataObject.HospitalDoctor != value)
                {
                    _dataObject.HospitalDoctor = value ?? String.Empty;

                    NotifyOfPropertyChange(() => HospitalDoctor);
                }
            }
        }

        public string LocalDoctor
        {
            get { return _dataObject?.LocalDoctor ?? String.Empty; }
            set
            {
                if (_dataObject != null && _dataObject.LocalDoctor != value)
                {
                    _dataObject.LocalDoctor = value ?? String.Empty;

                    NotifyOfPropertyChange(() => LocalDoctor);
                }
            }
        }

        public string Note
        {
            get { return _dataObject?.Note ?? String.Empty; }
            set
            {
                if (_dataObject != null && _dataObject.Note != value)
                {
                    _dataObject.Note = value ?? String.Empty;

                    NotifyOfPropertyChange(() => Note);
                }
            }
        }

        /// <summary>
        /// Insurance choices taken from VersicherungenProvider.ListCleanWithEmpty, read again on
        /// every get.
        /// </summary>
        public IDictionary<string, string> Versicherungen => VersicherungenProvider.ListCleanWithEmpty;

        /// <summary>
        /// Country display names: the Value of each entry in CountriesProvider.List.
        /// </summary>
        public IEnumerable<string> CountryNames => CountriesProvider.List.Select(x => x.Value);

        public bool ShowWarningSV
        {
            get { return _showWarningSV; }
            set
            {
                this.SetProperty(ref _showWarningSV, value);
            }
        }

        /// <summary>
        /// Written only in the constructor and in StartEdit; IsMkkpOrValmetra is derived from both
        /// flags.
        /// </summary>
        public bool IsMkkp { get; private set; }
        public bool IsValmetra { get; private set; }

        public bool IsMkkpOrValmetra { get { return IsMkkp || IsValmetra; } }

        public async Task StartEdit(IDataObject d)
        {
            // Without an authentication context the tenant lookup is skipped, and IsMkkp and
            // IsValmetra keep the true set in the constructor.
            if (_authenticationContext != null)
            {
                // The principal's TenantId, converted to a Uid, keys the tenant-type query, whose
                // result is cast to TenantType below.
                var principal = await _authenticationContext.GetPrincipal();

                // The tenant type decides which diagnosis section applies; at most one of IsMkkp
                // and IsValmetra ends up true, and both are false for any other tenant type.
                var info = await _informationProviderFactory.OfTenantType().GetAsync(principal.TenantId.ToUidEx());
                TenantType tenantType = (TenantType)info;

                IsMkkp = tenantType == TenantType.MobileKinderkrankenpflege;
                IsValmetra = tenantType == TenantType.AlltagsstuetzendePflege;
            }

            // The as-cast yields null for any other object type. The Set calls below dereference
            // _dataObject, so d must be a FensavioStammdaten.
            _dataObject = (d as FensavioStammdaten);

            SetCareAllowance();
            SetMkkpDiagnosis();
            SetValmetraDiagnosis();

            // Runs last so the warning reflects the newly bound record's number and birth date.
            EvalSVNummer();
        }

        /// <summary>
        /// Opens the care allowance editor on the entry's value and date. The Original pair records
        /// what the entry looked like, so CommitChangeCareAllowance can find it again by matching
        /// date and value rather than by reference.
        /// </summary>
        public void ChangeCareAllowance(CareAllowanceEntry entry)
        {
            // Cleared first, so a null entry leaves no editor open and a non-null entry gets a
            // fresh editor instead of reusing the previous one.
            SetCareAllowanceDateVM = null;

            if (entry == null)
                return;

            SetCareAllowanceDateVM = new SetCareAllowanceDateViewModel()
            {
                CareAllowance = entry.Value,
                OriginalCareAllowance = entry.Value,
                Date = entry.Date,
                OriginalDate = entry.Date,
            };
        }

        /// <summary>
        /// Removes an entry after a Yes/No confirmation. The record's entry is found by matching
        /// date and value, so the first entry equal to the given one is removed. If none matches,
        /// no dialog is shown.
        /// </summary>
        public async Task RemoveCareAllowance(CareAllowanceEntry entry)
        {
            if (entry == null)
                return;

            var previous = _dataObject.CareAllowances.Where(x => x.Date == entry.Date && x.Value == entry.Value).FirstOrDefault();
            if (previous != null)
            {
                // The German text warns that earlier care levels should not be deleted, only wrong
                // entries, and asks whether to delete this one.
                string message = "Bisherige Pflegestufen sollten nicht gelöscht werden.\r\n\r\nGelöscht werden sollen nur falsche Einträge.\r\n\r\nWollen Sie diesen Eintrag löschen?";

                var result = await _dialogManager.ShowMessageAsync(message, DialogResults.YesNo, "Pflegestufe löschen");

                // Any answer other than Yes leaves the list untouched; after a removal
                // SetCareAllowance republishes the list.
                if (result == DialogResult.Yes)
                {
                    _dataObject.CareAllowances.Remove(previous);

                    SetCareAllowance();
                }
            }
        }

        /// <summary>
        /// True once StartEdit has bound a record. SetCareAllowance raises its change notification,
        /// so the value updates when editing starts.
        /// </summary>
        public bool CanAddCareAllowance => _dataObject != null;

        /// <summary>
        /// Needs a bound record. Appends an entry dated today to the record and opens the editor on
        /// it. The entry is not sorted into place until SetCareAllowance runs on commit or cancel.
        /// If its value is still CareAllowance.Unknown at that point, it is dropped.
        /// </summary>
        public void AddCareAllowance()
        {
            var entry = new CareAllowanceEntry() { Date = LocalDate.Today };

            _dataObject.CareAllowances.Add(entry);

            ChangeCareAllowance(entry);
        }

        /// <summary>
        /// Normalizes the record's care allowance list in place and republishes it. Entries valued
        /// CareAllowance.Unknown are removed and the rest are sorted newest date first. For
        /// example, entries (older, A), (newest, Unknown), (middle, B) become (middle, B), (older,
        /// A).
        /// </summary>
        private void SetCareAllowance()
        {
            // Going through null makes bound views see a different value and re-read the list,
            // which is the same instance that is reordered in place below.
            CareAllowances = null;

            // ToArray materializes the result before Clear runs, because the query reads the very
            // list that is about to be emptied.
            var entries = _dataObject.CareAllowances
                .Where(x => x.Value != CareAllowance.Unknown)
                .OrderByDescending(x => x.Date)
                .ToArray();

            // Clear and AddRange keep the record's own list instance, so the record itself holds
            // the normalized order.
            _dataObject.CareAllowances.Clear();
            _dataObject.CareAllowances.AddRange(entries);

            CareAllowances = _dataObject.CareAllowances;

            NotifyOfPropertyChange(() => CanAddCareAllowance);
        }

        /// <summary>
        /// Publishes the record's selected MKKP groups and keeps the checklist flags in step with
        /// them.
        /// </summary>
        private void SetMkkpDiagnosis()
        {
            // Published through null, as with CareAllowances, so bound views re-read the list
            // after it has changed in place.
            MkkpDiagnoses = null;

            // First call: build one checklist entry per group except None.
            if (MkkpDiagnoses2 == null)
            {
                var entries = Enum.GetValues(typeof(MkkpDiagnosisGroup))
                    .Cast<MkkpDiagnosisGroup>()
                    .Where(x => x != MkkpDiagnosisGroup.None)
                    .Select(x => new SelectableEntity<MkkpDiagnosisGroup>(x))
                    .ToArray();

                foreach (var entry in entries)
                {
                    // Flags are set before the handler is attached, so the initial selection does
                    // not write back into the record.
                    entry.IsSelected = _dataObject.MkkpDiagnoses.Contains(entry.Entity);

                    entry.PropertyChanged += MkkpDignosisEntry_PropertyChanged;
                }


                MkkpDiagnoses2 = entries;
            }
            else
            {
                // Later calls, including a StartEdit on another record, reuse the existing entries
                // and only copy the selection state from the record.
                foreach (var entry in MkkpDiagnoses2)
                {
                    entry.IsSelected = _dataObject.MkkpDiagnoses.Contains(entry.Entity);
                }
            }

            MkkpDiagnoses = _dataObject.MkkpDiagnoses;
        }

        /// <summary>
        /// Mirrors one checkbox into the record. A selected group is added if absent and a cleared
        /// one is removed if present, so this handler never adds a duplicate. SetMkkpDiagnosis then
        /// republishes the list. Senders of any other type are ignored.
        /// </summary>
        private void MkkpDignosisEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SelectableEntity<MkkpDiagnosisGroup> entry = sender as SelectableEntity<MkkpDiagnosisGroup>;

            if (entry != null)
            {
                if (entry.IsSelected)
                {
                    if (!_dataObject.MkkpDiagnoses.Contains(entry.Entity))
                    {
                        _dataObject.MkkpDiagnoses.Add(entry.Entity);
                    }
                }
                else
                {
                    if (_dataObject.MkkpDiagnoses.Contains(entry.Entity))
                    {
                        _dataObject.MkkpDiagnoses.Remove(entry.Entity);
                    }
                }

                SetMkkpDiagnosis();
            }
        }

        /// <summary>
        /// Same build-once, resync-later logic as SetMkkpDiagnosis, applied to the VALMETRA groups
        /// and checklist.
        /// </summary>
        private void SetValmetraDiagnosis()
        {
            ValmetraDiagnoses = null;

            if (ValmetraDiagnoses2 == null)
            {
                var entries = Enum.GetValues(typeof(ValmetraDiagnosisGroup))
                    .Cast<ValmetraDiagnosisGroup>()
                    .Where(x => x != ValmetraDiagnosisGroup.None)
                    .Select(x => new SelectableEntity<ValmetraDiagnosisGroup>(x))
                    .ToArray();

                foreach (var entry in entries)
                {
                    entry.IsSelected = _dataObject.ValmetraDiagnoses.Contains(entry.Entity);

                    entry.PropertyChanged += ValmetraDignosisEntry_PropertyChanged;
                }


                ValmetraDiagnoses2 = entries;
            }
            else
            {
                foreach (var entry in ValmetraDiagnoses2)
                {
                    entry.IsSelected = _dataObject.ValmetraDiagnoses.Contains(entry.Entity);
                }
            }

            ValmetraDiagnoses = _dataObject.ValmetraDiagnoses;
        }

        /// <summary>
        /// Same add or remove rules as for the MKKP diagnoses, applied to the VALMETRA list.
        /// </summary>
        private void ValmetraDignosisEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SelectableEntity<ValmetraDiagnosisGroup> entry = sender as SelectableEntity<ValmetraDiagnosisGroup>;

            if (entry != null)
            {
                if (entry.IsSelected)
                {
                    if (!_dataObject.ValmetraDiagnoses.Contains(entry.Entity))
                    {
                        _dataObject.ValmetraDiagnoses.Add(entry.Entity);
                    }
                }
                else
                {
                    if (_dataObject.ValmetraDiagnoses.Contains(entry.Entity))
                    {
                        _dataObject.ValmetraDiagnoses.Remove(entry.Entity);
                    }
                }

                SetValmetraDiagnosis();
            }
        }


        /// <summary>
        /// Applies the editor's values to the first record entry matching the editor's original
        /// date and value, then re-filters and re-sorts the list. If no entry matches, the record
        /// only gets that normalization. The editor is closed in every case, including when none
        /// was open.
        /// </summary>
        public void CommitChangeCareAllowance()
        {
            if (SetCareAllowanceDateVM != null)
            {
                var previous = _dataObject.CareAllowances.Where(x => x.Date == SetCareAllowanceDateVM.OriginalDate && x.Value == SetCareAllowanceDateVM.OriginalCareAllowance).FirstOrDefault();
                if (previous != null)
                {
                    previous.Date = SetCareAllowanceDateVM.Date;
                    previous.Value = SetCareAllowanceDateVM.CareAllowance;
                }

                SetCareAllowance();
            }

            SetCareAllowanceDateVM = null;
        }

        /// <summary>
        /// Discards the editor's values, which were never written to the record, and re-normalizes
        /// the list. This drops an added entry whose value is still CareAllowance.Unknown.
        /// </summary>
        public void CancelChangeCareAllowance()
        {
            SetCareAllowanceDateVM = null;

            SetCareAllowance();
        }




        /// <summary>
        /// Sets ShowWarningSV from VNummerHelper.HasDifferentBirthdate, using the record's
        /// insurance number and birth date; without a record the warning is off. Called from
        /// StartEdit and from the setters of both inputs.
        /// </summary>
        private void EvalSVNummer()
        {
            bool showWarningSV = false;

            if (_dataObject != null)
            {
                showWarningSV = VNummerHelper.HasDifferentBirthdate(_dataObject.VersicherungsNummer, _dataObject.Geburtsdatum);
            }

            ShowWarningSV = showWarningSV;
        }



        /// <summary>
        /// Editor state for one care allowance entry. It holds the current values the user changes,
        /// plus the original date and value used to locate the entry on commit. Each setter raises
        /// PropertyChanged under its own name via CallerMemberName.
        /// </summary>
        public class SetCareAllowanceDateViewModel : INotifyPropertyChanged
        {
            private CareAllowance _careAllowance;
            private CareAllowance _originalcareAllowance;
            private LocalDate _date;
            private LocalDate _originalDateValue;
            private LocalDate _minValue;
            private LocalDate _maxValue;
            public CareAllowance CareAllowance
            {
                get { return _careAllowance; }
                set
                {
                    _careAllowance = value;
                    NotifyPropertyChanged();

                }
            }

            public CareAllowance OriginalCareAllowance
            {
                get { return _originalcareAllowance; }
                set
                {
                    _originalcareAllowance = value;
                    NotifyPropertyChanged();

                }
            }

            public LocalDate Date
            {
                get { return _date; }
                set
                {
                    _date = value;
                    NotifyPropertyChanged();

                }
            }

            public LocalDate OriginalDate
            {
                get { return _originalDateValue; }
                set
                {
                    _originalDateValue = value;
                    NotifyPropertyChanged();

                }
            }


            public LocalDate MinValue
            {
                get { return _minValue; }
                set
                {
                    _minValue = value;
                    NotifyPropertyChanged();

                }
            }

            public LocalDate MaxValue
            {
                get { return _maxValue; }
                set
                {
                    _maxValue = value;
                    NotifyPropertyChanged();

                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }


    }
}
