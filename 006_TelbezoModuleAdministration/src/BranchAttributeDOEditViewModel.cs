/*
 * Loads the BranchAttribute for a subject, or creates a new one, and sets SubjectAttribute from
 * its entries before running the shared base edit. It returns that object so the caller can track
 * it for saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.DataObject;
using Telbezo.Data.UnitOfWork;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Common.Session;

namespace Telbezo.Module.Administration
{
    public class BranchAttributeDOEditViewModel : BranchAttributeDOEditBaseViewModel, IDataObjectEditBySubjectIdVM
    {
        public BranchAttributeDOEditViewModel(IInformationProviderFactory informationProviderFactory, IAuthenticationContext authenticationContext, Lazy<BranchAttributeDOEditRolemodelsViewModel> branchAttributeDoEditRolemodelsViewModel) : base(informationProviderFactory, authenticationContext, branchAttributeDoEditRolemodelsViewModel)
        {
        }

        public async Task<IEnumerable<IDataObject>> StartEditBySubjectId(IUnitOfWork uow, Uid subjectId)
        {
            var bad = await uow.GetDataObjectOrNew<BranchAttribute>(subjectId);
            // Reset to 0 and then OR in every distinct Attribute value. For example, entries with
            // attributes 1, 1 and 4 give 1 | 4 = 5. If there are no entries, the value stays 0.
            SubjectAttribute = 0;
            foreach (var a in bad.Entries.Select(x => x.Attribute).Distinct())
            {
                SubjectAttribute |= (SubjectAttribute) a;
            }
            await StartEdit(bad);
            return new IDataObject[] { BranchAttributeDO };
        }
    }
}
