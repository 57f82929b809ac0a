/*
 * Backs a dialog for exporting monthly contributions: SetContributions fills the tenant list and
 * adds one selectable row per qualifying month, and ticking a row enables Commit. Settings load
 * asynchronously from the constructor, so Account and DueDays read null and Path reads "Standard"
 * until Init finishes and raises their change notifications. A value assigned to Path is written
 * back to the stored settings. Commit and Cancel close the surrounding dialog host with the
 * matching result.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Kpv;
using Telbezo.Data.Setting;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Module.Data.Settings;
using static Telbezo.Infrastructure.PropertyChangedBaseExtensions;

namespace Telbezo.Module.Administration.Kpv
{
    public class ContributionsExportViewModel : Screen, IHideDialogTitle
    {
        /// <summary>
        /// Each row's key is the month number of a contribution period and its value is the display
        /// text; the shown code only ever appends rows.
        /// </summary>
        public ObservableCollection<SelectableEntity<KeyValuePair<int, string>>> Entries { get; } = new();
        public ContributionsExportViewModel(ISettingService settingService, ISystemClock systemClock)
        {
            _systemClock = systemClock;
            _settingsService = settingService;
            // Started without awaiting so construction returns at once; settings-dependent
            // properties stay null until the load completes.
            _ = Init();
        }

        public bool CanCommit
        {
            get
            {
                // Re-evaluated whenever a row raises PropertyChanged, through
                // Item_PropertyChanged.
                return Entries.Where(x => x.IsSelected).Any();
            }
        }

        /// <summary>
        /// Uses the first settings entry whose tenant equals SelectedTenant exactly; null while
        /// settings are unloaded, no tenant is chosen or no entry matches.
        /// </summary>
        public int? Account => _settings?.Entries?.Where(x => x.Tenant == SelectedTenant)?.FirstOrDefault()?.Account;

        public int? DueDays => _settings?.Entries?.Where(x => x.Tenant == SelectedTenant)?.FirstOrDefault()?.DueDays;

        public string Path
        {
            // An empty or missing stored path is shown as "Standard", which SetPath turns back
            // into an empty path.
            get => !string.IsNullOrEmpty(_settings?.ExportPath) ? _settings?.ExportPath : "Standard";
            set
            {
                _ = SetPath(value);
                NotifyOfPropertyChange(() => Parent);
            }
        }

        public string SelectedTenant
        {
            get => _selectedTenant;
            set
            {
                // Account and DueDays depend on the tenant, so they are refreshed only when the
                // selection actually changes.
                if (this.SetProperty(ref _selectedTenant, value, () => SelectedTenant))
                {
                    NotifyOfPropertyChange(() => Account);
                    NotifyOfPropertyChange(() => DueDays);
                }
            }
        }

        public DateTime Date
        {
            get => _date;
            set => this.SetProperty(ref _date, value, nameof(this.Date));
        }

        public string[] Tenants
        {
            get => _tenants;
            set => this.SetProperty(ref _tenants, value, nameof(Tenants));
        }

        public void SetContributions(IEnumerable<Contributions> contributions)
        {
            // Tenants are gathered from every entry of every period, deduplicated and sorted; a
            // single tenant is preselected so the user need not pick it.
            Tenants = contributions.SelectMany(x => x.Entries).Select(x => x.Tenant).Distinct().OrderBy(x => x).ToArray();

            if (Tenants.Length == 1)
            {
                SelectedTenant = Tenants[0];
            }

            foreach (var cs in contributions.OrderBy(x => x.From))
            {
                // Keeps periods that start before the first day of the current month and after the
                // date seven months back; with today 15 March, 1 February qualifies while 1 March
                // and 1 September do not.
                if (cs.From < _systemClock.LdToday().FirstDateInMonth() && cs.From > _systemClock.LdToday().AddMonths(-7))
                {
                    // The amount sums (ObsoletePrice + Price) × Quantity × (100 − Discount) / 100
                    // per entry; price 10, quantity 3 and discount 20 give 10 × 3 × 80 / 100 =
                    // 24.00.
                    var item = new SelectableEntity<KeyValuePair<int, string>>(
                        new KeyValuePair<int, string>(cs.From.Month,
                            $"{cs.From.ToDateTime():MMMM yyyy}: EUR {cs.Entries.Select(x => (cs.ObsoletePrice + x.Price) * x.Quantity * (100 - x.Discount) / 100f).Sum():#,##0.00}"));
                    Entries.Add(item);
                    // Subscribing lets a change to a row's selection re-raise CanCommit.
                    if (item is INotifyPropertyChanged inpc)
                    {
                        inpc.PropertyChanged += Item_PropertyChanged;
                    }
                }
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e) => NotifyOfPropertyChange(() => CanCommit);

        private async Task Init()
        {
            _settings = await _settingsService.GetSetting(SettingDefinitionProvider.ContributionsSettingsDef);
            NotifyOfPropertyChange(() => Path);
            NotifyOfPropertyChange(() => DueDays);
            NotifyOfPropertyChange(() => Account);
        }

        private async Task SetPath(string path)
        {
            // "Standard" in any letter case stands for the default location and is stored as an
            // empty path.
            if (string.Equals(path, "standard", StringComparison.CurrentCultureIgnoreCase))
            {
                path = string.Empty;
            }

            path ??= string.Empty;

            // Settings are read afresh rather than taken from the cached copy, and saved only when
            // the ordinal comparison finds the path changed.
            var settings = await _settingsService.GetSetting(SettingDefinitionProvider.ContributionsSettingsDef);

            if (!string.Equals(settings.ExportPath, path))
            {
                settings.ExportPath = path;
                await _settingsService.SetSetting(SettingDefinitionProvider.ContributionsSettingsDef, settings);
            }
        }

        ISystemClock _systemClock;
        ISettingService _settingsService;
        ContributionsSettings _settings;
        string _selectedTenant;
        string[] _tenants;
        DateTime _date = DateTime.Today;

        public void Commit()
        {
            Close(DialogResult.OK);
        }

        public void Cancel()
        {
            Close(DialogResult.Cancel);
        }

        public void Close(object dialogResult)
        {
            // If no dialog host is found for this view model, nothing is closed.
            var host = DialogHostViewModel.GetCurrent(this);
            host?.TryClose(dialogResult);
        }
    }
}
