/*
 * Loads and saves the engagement view options (days, group, notes, badges, spans) under a named
 * settings key through DbSettingsProvider. Init performs the first load, and `_settingsLoaded` is
 * what allows saving afterwards. From then on, a change to any persisted property triggers a
 * read-modify-write save under the current SettingsName. Changing SettingsName reloads the values
 * stored under the new key.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data.Settings;
using Telbezo.Data.Cqrs;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure.Care.Engagements;
using Telbezo.Module.Care.Settings;
using Telbezo.Common.Session;

namespace Telbezo.Module.Care.Engagements
{
    public class EngagementsSettingsViewModel : EngagementsSettingsViewModelBase
    {
        private readonly DbSettingsProvider _settingsProvider;
        /// <summary>
        /// Three states: null means Init has not run, false means Init's load is in progress, and
        /// true means the first load is done. Saving is allowed only in the true state, so
        /// notifications raised while loading are not written back.
        /// </summary>
        private bool? _settingsLoaded = null;
        private string _settingsName = Settings.EngagementsSettingsViewModelSettings.Key;

        public EngagementsSettingsViewModel(IInformationProviderFactory informationProviderFactory, IAuthenticationContext authenticationContext, ICmdQryEngine cmdQryEngine, DbSettingsProvider settingsProvider)
            : base(informationProviderFactory, authenticationContext, cmdQryEngine)
        {
            _settingsProvider = settingsProvider;

            // Starts a load for the default key. The returned task is not awaited, so the
            // constructor can finish before the values arrive.
            LoadSettings();
            
            PropertyChanged += (s, e) =>
            {
                switch (e.PropertyName)
                {
                    case nameof(SelectedGroupId):
                    case nameof(Days):
                    case nameof(IsAddNotesVisible):
                    case nameof(ShowBadges):
                    case nameof(ShowSpans):
                        // After Init has finished, the notifications raised by LoadSettings also
                        // pass this check. A reload triggered by SettingsName therefore writes the
                        // freshly loaded values straight back.
                        if (_settingsLoaded.HasValue && _settingsLoaded.Value)
                        {
                            SaveSettings();
                        }
                        break;
                }
            };
        }

        internal string SettingsName
        {
            get => _settingsName;
            set
            {
                if (_settingsName != value)
                {
                    _settingsName = value;
                    // Reloads immediately whenever the key changes, for example when a screen
                    // switches to its own key.
                    LoadSettings();
                }
            }
        }

        public override async Task Init()
        {
            // Only the first Init call loads. Later calls go straight to base.Init.
            if (_settingsLoaded == null)
            {
                _settingsLoaded = false;
                await LoadSettings();
                _settingsLoaded = true;
            }

            await base.Init();
        }

        private async Task LoadSettings()
        {
            if (_settingsProvider == null) return;
            if (string.IsNullOrEmpty(SettingsName)) return;
            
            var settings = await _settingsProvider.GetSettings<EngagementsSettingsViewModelSettings>(SettingsName);
            if (settings != null)
            {
                // A stored record with Days of zero or less is ignored entirely, so the current
                // values stay as they are.
                if (settings.Days > 0)
                {
                    // Backing fields are assigned directly and notifications are then raised
                    // explicitly, including one for SelectedDate even though it is not stored.
                    _days = settings.Days;
                    _selectedGroupId = settings.SelectedGroupId;
                    _isAddNotesVisible = settings.IsAddNotesVisible;
                    _showBadges = settings.ShowBadge;
                    _showSpans = settings.ShowSpans;

                    RaisePropertyChanged(nameof(Days));
                    RaisePropertyChanged(nameof(SelectedDate));
                    RaisePropertyChanged(nameof(SelectedGroupId));
                    RaisePropertyChanged(nameof(IsAddNotesVisible));
                    RaisePropertyChanged(nameof(ShowBadges));
                    RaisePropertyChanged(nameof(ShowSpans));
                }
            }
        }

        private async Task SaveSettings()
        {
            if (_settingsProvider == null) return;
            if (string.IsNullOrEmpty(SettingsName)) return;

            // The existing record is fetched first so that fields not set here keep their stored
            // values. When nothing is stored yet, a new record is used.
            var settings = await _settingsProvider.GetSettings<EngagementsSettingsViewModelSettings>(SettingsName) ??
                          new EngagementsSettingsViewModelSettings();

            settings.Days = Days;
            settings.SelectedGroupId = SelectedGroupId;
            settings.IsAddNotesVisible = IsAddNotesVisible;
            // The view model's ShowBadges is stored in the record's ShowBadge field.
            settings.ShowBadge = ShowBadges;
            settings.ShowSpans = ShowSpans;

            await _settingsProvider.SetSettings(SettingsName, settings);
        }
    }
}
