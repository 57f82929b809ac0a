/*
 * Edits an employee's master data. The employments are handled by a nested EmploymentViewModel.
 * StartEdit hands the employments to that model. EndEdit writes its result back into the same
 * EmployeeMasterData object, so StartEdit must run before EndEdit.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.UnitOfWork;
using System;
using Telbezo.Infrastructure;
using Telbezo.Data.DataObject;
using Telbezo.Module.Administration.StammdatenE;

namespace Telbezo.Module.Administration
{
    public class EmployeeMasterDataEditViewModel : NotifyPropertyChangedBase,
        IDataObjectEditVM, IDataObjectEditBySubjectIdVM, IDataObjectEndEditVM
    {
        private EmployeeMasterData _masterData;
        private EmploymentViewModel _employment;

        public EmployeeMasterData MasterData
        {
            get { return _masterData; }
            private set { SetProperty(ref _masterData, value); }
        }

        
        public EmploymentViewModel Employment
        {
            get { return _employment; }
            private set { SetProperty(ref _employment, value); }
        }

        public Task StartEdit(IDataObject d)
        {
            MasterData = (EmployeeMasterData)d;

            
            var vm = new EmploymentViewModel();
            // The provider's qualifications are copied into a new dictionary, so adding the empty
            // choice below leaves the provider's own dictionary unchanged.
            vm.Qualifications = new Dictionary<string, string>(new QualificationsProvider().Qualifications);
            if (!vm.Qualifications.ContainsKey(string.Empty))
            {
                // This adds an empty key and value, so that an empty qualification is one of the
                // choices.
                vm.Qualifications.Add(string.Empty, string.Empty);
            }

            vm.StartEdit(MasterData?.Employments);
            Employment = vm;

            return Task.CompletedTask;
        }

        public Task EndEdit(IUnitOfWork uow)
        {
            Employment[] employments = Employment?.EndEdit();
            if (_masterData != null && employments != null)
            {
                // The list is emptied and refilled in place. If there is no master data, or no
                // employment result, the stored employments are left as they were.
                _masterData.Employments.Clear();
                _masterData.Employments.AddRange(employments);
            }
            return Task.CompletedTask;
        }


        public async Task<IEnumerable<IDataObject>> StartEditBySubjectId(IUnitOfWork uow, Uid subjectId)
        {
            // The master data is loaded for the subject, or created new, so the editor always has
            // an object to work on.
            var mdt = await uow.GetDataObjectOrNew<EmployeeMasterData>(subjectId);

            await StartEdit(mdt);

            return new[] { MasterData };
        }
    }
}
