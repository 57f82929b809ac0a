/*
 * Shows the BranchAttribute entries that fall within the current user's branch subtree, each with
 * its branch name and role-model list. It also marks which role models belong to the selected
 * entry. SetBranchAttributeDO is the entry point: it rebuilds Entries and selects the first item.
 * Through the SelectedItem setter, that selection runs SetIsSelectedOfRolemodels.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Infrastructure;
using Telbezo.Common.Session;

namespace Telbezo.Module.Administration
{
    public class BranchAttributeDOEditRolemodelsViewModel : ScreenTD
    {
        private readonly IInformationProvider<string, Uid> _branchesProvider;
        private readonly IAuthenticationContext _authenticationContext;
        private IEnumerable<SelectableEntity<string>> _rolemodels;
        private BranchAttribute _baDO;
        private IEnumerable _entries;
        private object _selectedItem;

        public BranchAttributeDOEditRolemodelsViewModel(IInformationProviderFactory informationProviderFactory, IAuthenticationContext authenticationContext)
        {
            _branchesProvider = informationProviderFactory.OfBranchName();
            _authenticationContext = authenticationContext;
            Rolemodels = new string[0].Select(x => new SelectableEntity<string>(x)).ToArray();
        }

        public object SelectedItem
        {
            get => _selectedItem;
            set
            {
                // IsSelected flags are refreshed only when the selection actually changes.
                if (SetProperty(ref _selectedItem, value, () => SelectedItem))
                {
                    SetIsSelectedOfRolemodels();
                }
            }
        }

        public IEnumerable<SelectableEntity<string>> Rolemodels
        {
            get => _rolemodels;
            private set => SetProperty(ref _rolemodels, value, () => Rolemodels);
        }

        public IEnumerable Entries
        {
            get => _entries;
            private set => SetProperty(ref _entries, value, () => Entries);
        }

        public async Task SetBranchAttributeDO(BranchAttribute baDO)
        {
            _baDO = baDO;
            await FillEntries();
        }

        private void SetIsSelectedOfRolemodels()
        {
            IEnumerable<string> roles = null;
            if (SelectedItem != null)
            {
                // Items are anonymous objects built in FillEntries, so Roles is read dynamically.
                // The property name must match the one used there. If roles is null, no IsSelected
                // flag is changed.
                roles = ((dynamic)SelectedItem).Roles;
            }

            if (roles != null)
            {
                foreach (var rolemodel in Rolemodels)
                {
                    rolemodel.IsSelected = roles.Contains(rolemodel.Entity);
                }
            }
        }

        private async Task FillEntries()
        {
            // The view is cleared first so that a null object leaves no stale items. Setting
            // SelectedItem to null makes no selection change.
            Entries = null;
            SelectedItem = null;
            if (_baDO != null)
            {
                var principal = await _authenticationContext.GetPrincipal();
                // Only entries at or under the user's branch are listed. Each name is fetched
                // synchronously, with one GetSync call per entry.
                var items = _baDO.Entries.Where(x => BranchHelper.IsEqualOrSubBranch(principal.BranchId, x.BranchId.ToGuid()))
                    .Select(x => new {Key = x.BranchId, Value = _branchesProvider.GetSync(x.BranchId), Roles = x.Rolemodels }).ToList();
                Entries = items;
                SelectedItem = items.FirstOrDefault();
            }
        }
    }
}
