/*
 * Shows the GKK settings: the stored Bestellnummer and the Vertragspartnernummer returned by a
 * query. Load runs once from the constructor and fills both values. After that, every change to
 * Bestellnummer is written back through the setting service. _meChangesValues marks the assignment
 * made during loading so that it does not trigger a save.
 */
using System.Threading.Tasks;
using Caliburn.Micro;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Article;
using Telbezo.Data.Cqrs.GKK;
using Telbezo.Data.Gkk;
using Telbezo.Data.Setting;
using Telbezo.Infrastructure;
using Telbezo.Module.Data.Settings;


namespace Telbezo.Module.GKK.Bestellung
{
    public class GKKSettingsViewModel: ScreenTD
    {
        private ISettingService _settingService { get; }

        public GKKSettingsViewModel(ISettingService settingService,
                                    ICmdQryEngine   cmdQryEngine)
        {
            _settingService = settingService;
            _cmdQryEngine   = cmdQryEngine;
            StatusWatch.SetBusy(Load(), "load");
        }

        public string Vertragspartnernummer => _vertragspartnernummer;

        public int Bestellnummer
        {
            get => _bestellnummer;
            set
            {
                // SetProperty reports a change only when the value differs, so assigning the same
                // number saves nothing.
                if (SetProperty(ref _bestellnummer, value))
                {
                    StatusWatch.SetBusy(SetSettings());
                }
            }
        }

        private async Task Load()
        {
            var settings = await _settingService.GetSetting(SettingDefinitionProvider.GKKSettingsDef)
                        ?? new GKKSettings();

            // SetSettings checks this flag before its first await, so the assignment made while
            // loading is not written back as a user change.
            _meChangesValues = true;
            Bestellnummer    = settings.Bestellnummer;
            _meChangesValues = false;

            var r = await _cmdQryEngine.QueryOneEx(new GetGkkVpNummerQuery());
            // A null query result becomes an empty string before the view is notified.
            _vertragspartnernummer = r ?? string.Empty;
            NotifyOfPropertyChange(nameof(Vertragspartnernummer));
        }

        private async Task SetSettings()
        {
            if (!_meChangesValues)
            {
                // Current settings are read fresh before writing, so other GKKSettings values are
                // kept. A new object is used when nothing is stored yet.
                var settings = await _settingService.GetSetting(SettingDefinitionProvider.GKKSettingsDef) ?? new GKKSettings();
                settings.Bestellnummer = Bestellnummer;
                await _settingService.SetSetting(SettingDefinitionProvider.GKKSettingsDef, settings);
            }
        }

        private readonly ICmdQryEngine  _cmdQryEngine;
        private bool        _meChangesValues = false;
        private string      _vertragspartnernummer;
        private int         _bestellnummer;
    }
}
