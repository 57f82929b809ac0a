/*
 * Edits a BranchAttribute data object for one SubjectAttribute value. It keeps two sorted branch
 * lists for the view: Entries holds the branches already assigned to that attribute, and Entries2
 * holds the branches that can still be added. StartEdit must run first, because it loads the
 * principal, the object and all branch names that every later step reads. Add and Remove change
 * BranchAttributeDO.Entries in place and then call FillEntries to rebuild both lists. FillEntries
 * also passes the object on to the role-model view model, but only once that view model exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.DataObject;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Administration
{
    public abstract class BranchAttributeDOEditBaseViewModel : ScreenTD, IDataObjectEditVM, IDataObjectEndEditVM
    {
        private readonly IInformationProvider<string, Uid> _branchesProvider;
        private readonly IAuthenticationContext _authenticationContext;
        private readonly Lazy<BranchAttributeDOEditRolemodelsViewModel> _rolemodelsViewModel;
        private BranchAttribute _branchAttributeDO;
        private IEnumerable<KeyValuePair<Uid, string>> _branches;
        private IEnumerable<KeyValuePair<Uid, string>> _entries;
        private IEnumerable<KeyValuePair<Uid, string>> _entries2;
        private ITelbezoPrincipal _principal;

        protected BranchAttributeDOEditBaseViewModel(IInformationProviderFactory informationProviderFactory,
            IAuthenticationContext authenticationContext,
            Lazy<BranchAttributeDOEditRolemodelsViewModel> branchAttributeDoEditRolemodelsViewModel)
        {
            _authenticationContext = authenticationContext;
            _rolemodelsViewModel = branchAttributeDoEditRolemodelsViewModel;
            _branchesProvider = informationProviderFactory.OfBranchName();
        }

        public BranchAttributeDOEditRolemodelsViewModel RolemodelsVM
        {
            get
            {
                // The first read creates the lazy view model and gives it the current object.
                // After that, FillEntries keeps it up to date, since it checks IsValueCreated.
                if (!_rolemodelsViewModel.IsValueCreated)
                {
                    _rolemodelsViewModel.Value.SetBranchAttributeDO(BranchAttributeDO);
                }

                return _rolemodelsViewModel.Value;
            }
        }

        public BranchAttribute BranchAttributeDO
        {
            get => _branchAttributeDO;
            private set => SetProperty(ref _branchAttributeDO, value, () => BranchAttributeDO);
        }

        public IEnumerable<KeyValuePair<Uid, string>> Branches
        {
            get => _branches;
            private set => SetProperty(ref _branches, value, () => Branches);
        }

        public IEnumerable<KeyValuePair<Uid, string>> Entries
        {
            get => _entries;
            private set => SetProperty(ref _entries, value, () => Entries);
        }

        public IEnumerable<KeyValuePair<Uid, string>> Entries2
        {
            get => _entries2;
            private set => SetProperty(ref _entries2, value, () => Entries2);
        }

        /// <summary>
        /// Set by a derived class before StartEdit. It is cast to int and compared for equality
        /// with each entry's Attribute. While it is 0, FillEntries sets Entries to null.
        /// </summary>
        public SubjectAttribute SubjectAttribute { get; protected set; }

        public async Task StartEdit(IDataObject d)
        {
            _principal = await _authenticationContext.GetPrincipal();

            BranchAttributeDO = (BranchAttribute) d;
            Branches = await _branchesProvider.GetAll();


            await FillEntries();
        }

        public Task EndEdit(IUnitOfWork a)
        {
            // Ensures that a non-empty edit never ends with zero entries: if none are assigned and
            // Entries2 has candidates, the candidate with the largest key is added. Add then
            // rebuilds the lists.
            if (BranchAttributeDO != null && BranchAttributeDO.Entries.Count == 0 && Entries2 != null &&
                Entries2.Any())
            {
                var first = Entries2.OrderByDescending(x => x.Key).First();
                Add(first);
            }

            return Task.CompletedTask;
        }

        public void Remove(KeyValuePair<Uid, string> entry)
        {
            var id = entry.Key;
            // Matching uses both branch and attribute, so this branch's entries for other
            // attributes are kept.
            var existing = BranchAttributeDO.Entries.Where(x => x.BranchId.Equals(id) && x.Attribute == (int) SubjectAttribute).FirstOrDefault();
            if (existing != null)
            {
                BranchAttributeDO.Entries.Remove(existing);
                FillEntries();
            }
        }

        public bool CanRemove(KeyValuePair<Uid, string> e)
        {
            return true;
        }

        public void Add(KeyValuePair<Uid, string> e)
        {
            var id = e.Key;
            var existing = BranchAttributeDO.Entries.Where(x => x.BranchId.Equals(id) && x.Attribute == (int) SubjectAttribute).FirstOrDefault();
            if (existing == null)
            {
                // Entries of the same attribute that IsEqualOrSubBranch relates to the new branch
                // are dropped, but not the branch itself. This way one entry on a parent branch
                // replaces its sub-branch entries.
                var subIds = BranchAttributeDO.Entries.Where(x =>
                    x.BranchId != id && BranchHelper.IsEqualOrSubBranch(id.ToGuid(), x.BranchId.ToGuid()) &&
                    x.Attribute == (int) SubjectAttribute).ToList();
                foreach (var s in subIds)
                {
                    BranchAttributeDO.Entries.Remove(s);
                }
                existing = new BranchAttributeEntry
                {
                    BranchId = id, Attribute = (int) SubjectAttribute
                };
                BranchAttributeDO.Entries.Add(existing);
            }

            // Runs even when the entry already existed, so the lists are always refreshed.
            FillEntries();
        }

        public bool CanAdd(KeyValuePair<Uid, string> e)
        {
            // Only branches that the helper places at or under the user's own branch can be added.
            // Before StartEdit has loaded the principal, this returns false.
            return _principal != null && BranchHelper.IsEqualOrSubBranch(_principal.BranchId, e.Key.ToGuidEx2());
        }

        private async Task FillEntries()
        {
            if (Branches != null && BranchAttributeDO != null && SubjectAttribute != 0)
            {
                var entries = new List<KeyValuePair<Uid, string>>();
                // Each display name is looked up in Branches. An entry whose branch is missing
                // there gets a null name, which sorts first.
                entries.AddRange(BranchAttributeDO.Entries
                    .Where(x => x.Attribute == (int) SubjectAttribute)
                    .Select(x => new KeyValuePair<Uid, string>(x.BranchId, Branches
                                                                                .Where(y => y.Key == x.BranchId)
                                                                                .Select(z => z.Value)
                                                                                .FirstOrDefault()))
                    .OrderBy(x => x.Value));
                Entries = new List<KeyValuePair<Uid, string>>(entries);
			    var baseBranch = BranchHelper.GetBranchBaseId(_principal.BranchId).ToUidEx();
                var entries2 = new List<KeyValuePair<Uid, string>>();
                // A branch is left out if it is the same as, or under, an assigned entry. For
                // example, if A is assigned and B is under A, neither A nor B is offered. Branches
                // outside the user's subtree are also left out, and so is the user's base branch
                // when the attribute is Workflow.
                entries2.AddRange(Branches
                    .Where(x => !Entries.Where(y => y.Key.ToGuidEx2().IsEqualOrSubBranch(x.Key.ToGuidEx2())).Any())
                    .Where(x => BranchHelper.IsEqualOrSubBranch(_principal.BranchId, x.Key.ToGuidEx2()))
                    .Where(x => SubjectAttribute != SubjectAttribute.Workflow || x.Key != baseBranch)
                    .OrderBy(x => x.Value));
                Entries2 = new List<KeyValuePair<Uid, string>>(entries2);
            }
            else
            {
                // Only Entries is cleared on this path. Entries2 keeps its previous value.
                Entries = null;
            }

            if (_rolemodelsViewModel.IsValueCreated)
            {
			    await _rolemodelsViewModel.Value.SetBranchAttributeDO(BranchAttributeDO);
            }
        }
    }
}
