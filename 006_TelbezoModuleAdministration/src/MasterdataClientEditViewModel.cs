/*
 * Extends the person master-data editor with the `FensavioStammdaten` object edited by
 * `VersicherungsnummerVM` and, for users without the `SeeCare` permission, a `Personenstammblatt`
 * edited by `PersonenstammblattVEditVM`. `StartEditBySubjectId` gathers the base editors' objects
 * and these extra ones into one list for the caller. After loading, it locks the name and
 * `Versicherungsnummer` editors when the subject's earliest `Name` history point is more than six
 * months old. Activation and deactivation are passed on to the two child view models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telbezo.Module.Administration.StammdatenC;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Adm;
using Name = Telbezo.Data.Adm.Name;
using Telbezo.Data.Fensavio;
using Telbezo.Data.DataObject;
using Telbezo.Data.Read;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Administration
{
    using Caliburn.Micro;

    public class MasterdataClientEditViewModel : MasterdataPersonEditBaseViewModel
    {
        private PersonenstammblattVEditViewModel _personenstammblattVEditVM;
        private readonly ICmdQryEngine _cmdQryEngine;
        private readonly IContextPolicyClient _policyClient;

        public MasterdataClientEditViewModel(NameDOEditViewModel nameDoEditViewModel, AddressDOEditViewModel addressDoEditViewModel,
            VersicherungsnummerEditViewModel versicherungsnummerVM, PersonenstammblattVEditViewModel personenstammblattVEditVM, 
            ICmdQryEngine cmdQryEngine, IContextPolicyClient policyClient)
            : base(nameDoEditViewModel, addressDoEditViewModel)
        {
            _policyClient = policyClient;
            VersicherungsnummerVM = versicherungsnummerVM;
            PersonenstammblattVEditVM = personenstammblattVEditVM;
            _cmdQryEngine = cmdQryEngine;
        }

        public VersicherungsnummerEditViewModel VersicherungsnummerVM { get; }

        public PersonenstammblattVEditViewModel PersonenstammblattVEditVM
        {
            get { return _personenstammblattVEditVM; }
            private set { this.SetProperty(ref _personenstammblattVEditVM, value); }
        }

        public override async Task<IEnumerable<IDataObject>> StartEditBySubjectId(IUnitOfWork uow, Uid subjectId)
        {
            // The base editors' objects come first. `ToList` allows the extra objects to be
            // appended.
            List<IDataObject> result = (await base.StartEditBySubjectId(uow, subjectId)).ToList();

            result.Add(await SetFensavioStammdatenDO(uow, subjectId));

            // With `SeeCare`, the `Personenstammblatt` editor is set to null and its object is
            // neither loaded nor returned. Without it, the object is loaded into the editor and
            // added to the list.
            bool seeCare = await _policyClient.HasPermission(Permissions.SeeCare);

            if (!seeCare)
            {
                result.Add(await SetPersonenstammblattDO(uow, subjectId));
            }
            else
            {
                PersonenstammblattVEditVM = null;
            }

            // This is the earliest date among the subject's `Name` history points.
            // `DefaultIfEmpty` makes a subject without history count as starting today, which
            // leaves the editors unlocked.
            LocalDate min = (await new DataObjectAccess(_cmdQryEngine).GetDataObjectHistoryRepository<Name>().GetHistoryPointsForSubjectId(subjectId))
                .Select(x => x.Date)
                .DefaultIfEmpty(LocalDate.Today)
                .Min();

            // For example, an earliest point eight months ago gives `LockData` true, and `Since`
            // shows that date. A point three months ago leaves both editors editable.
            NameDO.LockData = min < LocalDate.Today.AddMonths(-6);
            NameDO.Since = min.ToDateTime();
            VersicherungsnummerVM.LockData = min < LocalDate.Today.AddMonths(-6);
            VersicherungsnummerVM.Since = min.ToDateTime();

            // Null entries are dropped, so the caller gets only real objects.
            return result.Where(x => x != null);
        }



        private async Task<IDataObject> SetFensavioStammdatenDO(IUnitOfWork uow, Uid subjectId)
        {
            FensavioStammdaten d = await uow.GetDataObjectOrNew<FensavioStammdaten>(subjectId);
            await VersicherungsnummerVM.StartEdit(d);
            return d;
        }

        private async Task<IDataObject> SetPersonenstammblattDO(IUnitOfWork uow, Uid subjectId)
        {
            Personenstammblatt d = await uow.GetDataObjectOrNew<Personenstammblatt>(subjectId);
            await PersonenstammblattVEditVM.StartEdit(d);
            return d;
        }

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // The null check is needed because `StartEditBySubjectId` clears this editor for users
            // with `SeeCare`.
            if (PersonenstammblattVEditVM != null)
            {
                await PersonenstammblattVEditVM.ActivateAsync();
            }

            if (VersicherungsnummerVM != null)
            {
                await VersicherungsnummerVM?.ActivateAsync();
            }
        }

        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            if (PersonenstammblattVEditVM != null)
            {
                await PersonenstammblattVEditVM.DeactivateAsync(close);
            }

            if (VersicherungsnummerVM != null)
            {
                await VersicherungsnummerVM?.DeactivateAsync(close);
            }
        }

        public override Task EndEdit(IUnitOfWork uow)
        {
            return base.EndEdit(uow);
        }
    }
}
