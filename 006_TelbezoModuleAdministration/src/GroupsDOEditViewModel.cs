/*
 * Starts group editing for a subject. The subject's Groups object is loaded, or created when none
 * exists, and handed to the shared base editor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.DataObject;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Administration
{
    public class GroupsDOEditViewModel : GroupsDOEditViewModelBase, IDataObjectEditBySubjectIdVM
    {
        public GroupsDOEditViewModel(IInformationProvider<GroupInfo, Uid> groupInfoProvider) : base(groupInfoProvider)
        {

        }

        public async Task<IEnumerable<IDataObject>> StartEditBySubjectId(IUnitOfWork uow, Uid subjectId)
        {
            var groups = await uow.GetDataObjectOrNew<Groups>(subjectId);
            await StartEdit(groups);

            // The Groups object is returned as the only data object that this edit covers.
            return new[] { groups };
        }
    }
}
