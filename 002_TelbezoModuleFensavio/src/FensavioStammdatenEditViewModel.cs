/*
 * Extends the base edit screen to load its record by subject id and to offer a view of previous
 * entries. StartEditBySubjectId fetches or creates the record through the unit of work, hands it
 * to StartEdit and returns it as the single object being edited.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Caliburn.Micro;

using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Fensavio;
using Telbezo.Data.DataObject;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Module.Data;

namespace Telbezo.Module.Fensavio
{
    public class FensavioStammdatenEditViewModel : FensavioStammdatenEditBaseViewModel,
        IDataObjectEditBySubjectIdVM
    {
        private Stammdaten.VodamepPreviousEntriesViewModel _previousEntriesVM;

        public FensavioStammdatenEditViewModel(IAuthenticationContext authenticationContext, IInformationProviderFactory informationProviderFactory, IDialogManager dialogManager)
            : base(authenticationContext, informationProviderFactory, dialogManager)
        {
        }


        /// <summary>
        /// Created on first read around whatever record is bound at that moment and kept
        /// afterwards, so it should first be read after StartEditBySubjectId. The double-checked
        /// lock keeps two concurrent first reads from creating two instances.
        /// </summary>
        public Stammdaten.VodamepPreviousEntriesViewModel PreviousEntriesVM
        {
            get
            {
                if (_previousEntriesVM == null)
                {
                    lock (this)
                    {
                        if (_previousEntriesVM == null)
                        {
                            _previousEntriesVM = new Stammdaten.VodamepPreviousEntriesViewModel(_dataObject);
                        }
                    }
                }
                return _previousEntriesVM;
            }
        }




        public async Task<IEnumerable<IDataObject>> StartEditBySubjectId(IUnitOfWork uow, Telbezo.Data.Uid subjectId)
        {

            // The record, loaded or new, is passed to StartEdit and then returned in a one-element
            // array.
            FensavioStammdaten vm = await uow.GetDataObjectOrNew<FensavioStammdaten>(subjectId);

            await StartEdit(vm);

            return new[] { vm };
        }


        protected override Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            NotifyOfPropertyChange("Geburtsdatum"); //no change should be defined for binding propeties, so that the event is always created
            NotifyOfPropertyChange("VersicherungsNummer");

            return base.OnActivateAsync(cancellationToken);
        }

    }
}
