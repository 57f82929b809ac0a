/*
 * Loads the branch names that the signed-in principal may see and offers them as a list with a
 * preselected current branch. The constructor starts Init at once and keeps its task. Callers can
 * await GetInitializeTask before relying on Branches or Current. Init reads the principal and
 * keeps only that principal's branch and its sub-branches. It then puts a blank entry first and
 * selects the first branch whose GetSub1 value is 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Administration
{
    public class CurrentBranchViewModel
        : ScreenOfCurrent<Uid>
    {
        private readonly IInformationProvider<string, Uid> _branchNameProvider;
        private readonly IAuthenticationContext _authenticationContext;
        /// <summary>
        /// Holds the task started in the constructor; an exception thrown inside Init only surfaces
        /// when this task is awaited.
        /// </summary>
        private readonly Task _initialize;
        private IEnumerable<KeyValuePair<Uid, string>> _branches;

        public CurrentBranchViewModel(
            IInformationProviderFactory informationProviderFactory,
            IAuthenticationContext authenticationContext)
        {
            _branchNameProvider = informationProviderFactory?.OfBranchName();
            _authenticationContext = authenticationContext;
            _initialize = Init();
        }

        public IEnumerable<KeyValuePair<Uid, string>> Branches
        {
            get
            {
                return _branches;
            }

            private set
            {
                _branches = value;
                OnPropertyChanged(nameof(Branches));
            }
        }
        
        public async Task GetInitializeTask()
        {
            await _initialize;
        }

        private async Task Init()
        {
            var principal = await _authenticationContext.GetPrincipal();

            var branches = (await _branchNameProvider.GetAll())
                .Where(x => BranchHelper.IsEqualOrSubBranch(principal.BranchId, x.Key.ToGuidEx2())).ToList();
            
            if (branches.Count > 0)
            {
                // The blank Uid.Empty entry is added only when at least one branch matched, so an
                // empty match leaves Branches null instead of a one-entry list.
                branches.Insert(0, new KeyValuePair<Uid, string>(Uid.Empty, ""));

                Branches = branches;

                var cur = Branches.Where(x => BranchHelper.GetSub1(x.Key.ToGuidEx2()) == 1).Select(x => x.Key)
                    .FirstOrDefault();
                // When no key has GetSub1 equal to 1, FirstOrDefault yields a default key and
                // Current is set to null rather than to that key.
                Current = !cur.IsNullOrEmpty() ? cur : null;
            }
            else
            {
                Branches = null;
            }
        }
    }
}
