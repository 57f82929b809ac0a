/*
 * Starts editing a branch group from a subject id: the subject attribute provider, taken once in
 * the constructor, returns the subject's attribute, and only for organisation subjects is a
 * BranchGroup obtained from the unit of work and passed to the inherited StartEdit. The result is
 * then the base class's BranchGroupDO.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Data.UnitOfWork;

namespace Telbezo.Module.Security
{
    public class BranchGroupDOEditViewModel : BranchGroupDOEditViewModelBase, IDataObjectEditBySubjectIdVM
    {
        private readonly IInformationProvider<long, Uid> _subjectAttributeInformationProvider;

        public BranchGroupDOEditViewModel(IInformationProviderFactory informationProviderFactory, ICmdQryEngine subjectGroupsQryEngine)
            : base(subjectGroupsQryEngine)
        {
            _subjectAttributeInformationProvider = informationProviderFactory.OfSubjectAttribute();
        }

        public async Task<IEnumerable<IDataObject>> StartEditBySubjectId(IUnitOfWork uow, Uid subjectId)
        {
            var sa = await _subjectAttributeInformationProvider.GetAsync(subjectId);
            // Non-organisation subjects get an empty sequence and no edit starts.
            if (sa != (long)SubjectAttribute.Organization)
                return [];

            var d = await uow.GetDataObjectOrNew<BranchGroup>(subjectId);

            await StartEdit(d);
            return [BranchGroupDO];
        }
    }
}
