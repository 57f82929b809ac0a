/*
 * Combines name and address editing for an employee with editing of the employee's master data.
 * Starting collects the data objects of both parts into one list. Ending finishes the master data
 * first and then the address.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.UnitOfWork;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.DataObject;
using Telbezo.Data.Read;
using Telbezo.Data.Org;
using System;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Administration
{
    public class MasterdataEmployeeEditViewModel : MasterdataPersonEditBaseViewModel, 
        IDataObjectEndEditVM
    {
        public MasterdataEmployeeEditViewModel(NameDOEditViewModel nameDoEditViewModel,
            AddressDOEditViewModel addressDoEditViewModel, 
            EmployeeMasterDataEditViewModel employeeMasterDataEditViewModel) 
            : base(nameDoEditViewModel, addressDoEditViewModel)
        {
            Masterdata = employeeMasterDataEditViewModel;
        }

        public EmployeeMasterDataEditViewModel Masterdata { get; }

        public override async Task<IEnumerable<IDataObject>> StartEditBySubjectId(IUnitOfWork uow, Uid subjectId)
        {
            // The base call returns the name and address objects in that order; the master data
            // object is added after them.
            var dfos = await base.StartEditBySubjectId(uow, subjectId);

            List<IDataObject> dfosNew = dfos.ToList();

            dfos = await Masterdata.StartEditBySubjectId(uow, subjectId);
            dfosNew.AddRange(dfos);

            return dfosNew;
        }


        public override async Task EndEdit(IUnitOfWork uow)
        {
            // The master data is written back first, and then the base EndEdit normalizes the
            // address country.
            await Masterdata?.EndEdit(uow);
            await base.EndEdit(uow);
        }
    }
}
