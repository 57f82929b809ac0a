/*
 * Edits contribution settings per tenant: the constructor makes sure every known tenant has an
 * entry, and choosing a tenant exposes that tenant's entry through CVM for editing. The settings
 * object passed in is modified in place.
 */
using Caliburn.Micro;
using System;
using System.Linq;
using Telbezo.Data.Kpv;
using static Telbezo.Infrastructure.PropertyChangedBaseExtensions;

namespace Telbezo.Module.Administration.Kpv
{
    public class ContributionsSettingsEditViewModel : Screen
    {
        readonly ContributionsSettings _settings;
        string _selectedTenant;
        readonly string[] _labels;

        public ContributionsSettingsEditViewModel(ContributionsSettings settings, string[] tenants, string[] labels)
        {
            settings.Clean();
            _settings = settings;
            // A null tenant array becomes empty, so SelectedTenant starts empty and CVM null.
            Tenants = tenants?.OrderBy(x => x)?.ToArray() ?? new string[0];
            _labels = labels;
            foreach (var tenant in tenants ?? new string[0])
            {
                // The tenant match ignores letter case, so a tenant already stored under different
                // casing gets no second entry.
                if (!settings.Entries.Where(x => String.Equals(x.Tenant, tenant, StringComparison.CurrentCultureIgnoreCase)).Any())
                {
                    settings.Entries.Add(settings.GetEntry(tenant));
                }
            }

            // A single tenant is selected directly; otherwise selection starts empty and no entry
            // editor is shown.
            SelectedTenant = Tenants.Length == 1 ? Tenants[0] : string.Empty;
        }

        public string SelectedTenant
        {
            get => _selectedTenant;
            set
            {
                // The value is stored in lower case, so the entry is later looked up by the
                // lower-cased tenant name.
                if (this.SetProperty(ref _selectedTenant, value?.ToLower(), () => SelectedTenant))
                {
                    NotifyOfPropertyChange(() => CVM);
                }
            }
        }

        public string[] Tenants { get; }
        public ContributionsSettingsEntryEditViewModel CVM
        {
            get
            {
                // Each read builds a new entry editor for the selected tenant; with no tenant
                // chosen the view gets null.
                if (string.IsNullOrEmpty(SelectedTenant))
                {
                    return null;
                }
                return new ContributionsSettingsEntryEditViewModel(_settings.GetEntry(SelectedTenant), _labels);
            }
        }
    }
}
