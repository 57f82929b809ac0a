/*
 * StartEditById and StartEditBySubjectId load the name and address of one subject and hand them to
 * the NameDO and AddressDO editors. The loads run concurrently with ConfigViewModels, which reads
 * the subject's branch attribute to set name-editor options. EndEdit passes only to the address
 * editor.
 */
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using Telbezo.Data;
using Telbezo.Data.DataObject;
using Telbezo.Data.UnitOfWork;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.Read;
using Telbezo.Data.Org;
using Telbezo.Infrastructure;
using Telbezo.Data.Adm;
using Name = Telbezo.Data.Adm.Name;

namespace Telbezo.Module.Administration
{
    // Edits the name and address of a person.
    public abstract class MasterdataPersonEditBaseViewModel : ScreenTD,
        IDataObjectEditByIdVM, IDataObjectEditBySubjectIdVM, IDataObjectEndEditVM
    {
        protected MasterdataPersonEditBaseViewModel(NameDOEditViewModel nameDoEditViewModel, 
            AddressDOEditViewModel addressDoEditViewModel)
        {
            NameDO = nameDoEditViewModel;
            AddressDO = addressDoEditViewModel;
        }

        public NameDOEditViewModel NameDO { get; }

        public AddressDOEditViewModel AddressDO { get; }

        public async Task<IDataObject> StartEditById(IUnitOfWork uow, Uid id)
        {
            var dfo = await uow.DoE.GetDataObjectRepository<IDataObject>().GetDataObjectById(id);

            List<Task> tasks = new List<Task>();
            // The object found by id decides which editor gets it directly. The other editor is
            // loaded by the object's subject. Any other type gets no editor, only the
            // configuration step.
            if (dfo is Name)
            {
                tasks.Add(NameDO.StartEdit((Name)dfo));
                tasks.Add(SetAdressDO(uow, dfo.SubjectId));
            }
            else if (dfo is Address)
            {
                tasks.Add(AddressDO.StartEdit((Address)dfo));
                tasks.Add(SetNameDO(uow, dfo.SubjectId));
            }
            tasks.Add(ConfigViewModels(uow, dfo.SubjectId));

            await Task.WhenAll(tasks);
            return dfo;
        }

        public virtual async Task<IEnumerable<IDataObject>> StartEditBySubjectId(IUnitOfWork uow, Uid subjectId)
        {
            // Name, address and configuration run concurrently. Only the name and address results
            // are returned, and the name is null when no Name is stored.
            List<Task<IDataObject>> tasks = new List<Task<IDataObject>>()
            {
                SetNameDO(uow, subjectId),
                SetAdressDO(uow, subjectId)
            };
            var configTask = ConfigViewModels(uow, subjectId);

            await Task.WhenAll(tasks.Union(new[] { configTask }));
            return tasks.Select(x => x.Result);
        }

        private async Task<IDataObject> SetNameDO(IUnitOfWork uow, Uid subjectId)
        {
            Name name = await uow.DoE.GetDataObjectRepository<Name>().GetDataObject(subjectId);
            if (name == null) return null;
            await NameDO.StartEdit(name);
            // The editor's entity is returned rather than the loaded object, so callers get what
            // the editor works on.
            return NameDO.DFO.Entity;
        }

        private async Task<IDataObject> SetAdressDO(IUnitOfWork uow, Uid subjectId)
        {
            // The address is created new if missing, unlike the name, which is only read.
            Address adr = await uow.GetDataObjectOrNew<Address>(subjectId);
            if(adr == null) return null;
            await AddressDO.StartEdit(adr);
            return AddressDO.Address.Entity;
        }

        private async Task ConfigViewModels(IUnitOfWork uow, Uid subjectId)
        {
            BranchAttribute ba = await uow.DoE.GetDataObjectRepository<BranchAttribute>().GetDataObject(subjectId);
            // Without a branch attribute, IsInitialVisible keeps its current value.
            if (ba == null) return;

            // It becomes true when any branch entry carries the Employee attribute.
            NameDO.IsInitialVisible = ba.Entries.Where(x => x.Attribute == (int)SubjectAttribute.Employee).Any();
        }

        public virtual async Task EndEdit(IUnitOfWork uow)
        {
            await AddressDO?.EndEdit(uow);
        }
    }
}
