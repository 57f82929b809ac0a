/*
 * Edit view models for a Branch data object. The derived class starts from a subject id: it asks
 * for the subject's attribute and, only for organisation subjects, gets a Branch from the unit of
 * work and hands it to StartEdit. The base class holds that branch and the Code and Name entry
 * fields; SetChild adds or renames a child keeping the list ordered by code, and RemoveChild drops
 * a child only when queries find no address or group subjects under it. Both finish with
 * RefreshScreen, and both rely on StartEdit having set BranchDO and _baseID first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.SbXxx;
using Telbezo.Data.DataObject;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Security
{
    public class BranchDOEditViewModel : BranchDOEditViewModelBase, IDataObjectEditBySubjectIdVM
    {
        private readonly IInformationProviderFactory _informationProviderFactory;

        public BranchDOEditViewModel(ICmdQryEngine qryEngine, IInformationProviderFactory informationProviderFactory) : base(qryEngine)
        {
            _informationProviderFactory = informationProviderFactory;
        }
        
        /// <summary>
        /// Any subject whose attribute is not Organization yields an empty sequence, so the caller
        /// gets nothing to edit.
        /// </summary>
        public async Task<IEnumerable<IDataObject>> StartEditBySubjectId(IUnitOfWork uow, Uid subjectId)
        {
            var sa = await _informationProviderFactory.OfSubjectAttribute().GetAsync(subjectId);
            if (sa != (long)SubjectAttribute.Organization)
                return [];

            var d = await uow.GetDataObjectOrNew<Branch>(subjectId);

            await StartEdit(d);
            // BranchDO was set by StartEdit, so this returns the same instance d.
            return [BranchDO];
        }
    }
    
    public abstract class BranchDOEditViewModelBase : ScreenTD, IDataObjectEditVM
    {
        private readonly ICmdQryEngine _qryEngine;
        /// <summary>
        /// Subject id of the edited branch, set in StartEdit and combined with a child's two id
        /// parts in RemoveChild.
        /// </summary>
        private Uid _baseID;
        private Branch _branchDO;
        private string _code;
        private string _name;

        protected BranchDOEditViewModelBase(ICmdQryEngine qryEngine)
        {
            _qryEngine = qryEngine;
        }

        public Branch BranchDO
        {
            get => _branchDO;
            set => SetProperty(ref _branchDO, value, () => BranchDO);
        }

        public string Code
        {
            get => _code;
            set => SetProperty(ref _code, value, () => Code);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value, () => Name);
        }

        public Task StartEdit(IDataObject d)
        {
            // The cast throws InvalidCastException if d is not a Branch.
            _baseID = ((Branch) d).SubjectId;
            BranchDO = (Branch) d;
            return Task.CompletedTask;
        }
        public async Task RemoveChild(BranchEntry child)
        {
            using (StatusWatch.SetBusy("RemoveChield"))
            {
                var id = _baseID.ToGuidEx2().GetBranchId(child.GetID1(), child.GetID2()).ToUidEx();
                var handlers = new[]
                {
                    new FindSubjectsOfSbxxxAtLevel(id, SBEntryLevel.EntryString, SubjectAttribute.Address),
                    new FindSubjectsOfSbxxxAtLevel(id, SBEntryLevel.EntryString, SubjectAttribute.Group)
                };
                // ToArray starts both queries before anything is awaited, so they run concurrently
                // and each runs once.
                var queryResults = handlers.Select(x => _qryEngine.QueryEx(x)).ToArray();
                    
                await Task.WhenAll(queryResults);

                // The child is removed only when both queries return no subjects; otherwise the
                // method ends without removing it or reporting why.
                if (!queryResults.SelectMany(x => x.Result).Any())
                {
                    BranchDO.Children.Remove(child);
                    RefreshScreen();
                }
            }
        }

        public bool CanSetChild(float? nr, string name)
        {
            // For example (0, "A") passes, while (-1, "A"), (null, "A") and (2, "") fail.
            return nr != null && nr >= 0 && (string.IsNullOrEmpty(name) == false);
        }

        public void SetChild(float? id, string name)
        {
            if (CanSetChild(id, name))
            {
                // Matches by exact float equality with Code, so an existing code updates that
                // child's name instead of adding a second one.
                var child = BranchDO.Children.FirstOrDefault(x => x.Code == id);
                if (child == null)
                {
                    child = new() {Code = (float) id, Name = name};
                    // Finds the first child with a larger code: with codes 1 and 3, id 2 gives
                    // index 1 and yields 1, 2, 3; id 5 finds none (-1) and is appended at Count.
                    var index = BranchDO.Children.ToList().FindIndex(x => x.Code > (float) id);
                    BranchDO.Children.Insert(index >= 0 ? index : BranchDO.Children.Count, child);
                }
                else
                {
                    child.Name = name;
                }

                RefreshScreen();
            }
        }

        /// <summary>
        /// Children are changed in place, so assigning null and then the same branch makes BranchDO
        /// change twice, letting bindings re-read the list; Code and Name are cleared for the next
        /// entry.
        /// </summary>
        private void RefreshScreen()
        {
            Code = null;
            Name = null;
            var branch = BranchDO;
            BranchDO = null;
            BranchDO = branch;
        }
    }
}
