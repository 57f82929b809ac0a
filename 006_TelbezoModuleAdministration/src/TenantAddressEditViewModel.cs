/*
 * Edits a subject's address together with the current tenant's name and type. StartEditBySubjectId
 * loads or creates the Address and hands it to the nested address view model. It then loads or
 * creates the Tenant by the principal's tenant id and returns both objects. TenantType and Name
 * read and write _tenant directly, so they need StartEditBySubjectId to have run first.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.DataObject;
using Telbezo.Data.UnitOfWork;
using Telbezo.Data.Org;
using Telbezo.Data.Adm;
using Telbezo.Infrastructure;
using Telbezo.Common.Session;

namespace Telbezo.Module.Administration
{
    public class TenantAddressEditViewModel : NotifyPropertyChangedBase, IDataObjectEditBySubjectIdVM, IDataObjectEndEditVM
    {
        private readonly IAuthenticationContext _authenticationContext;
        private Tenant _tenant;

        public TenantAddressEditViewModel(IAuthenticationContext authenticationContext,
            AddressDOEditViewModel addressDo)
        {
            _authenticationContext = authenticationContext;
            AddressDO = addressDo;
        }

        public TenantType TenantType
        {
            get => _tenant.Type;
            set { _tenant.Type = value; NotifyOfPropertyChange(nameof(TenantType)); }
        }

        public string Name
        {
            get => _tenant.Name;
            set { _tenant.Name = value; NotifyOfPropertyChange(nameof(Name)); }
        }

        public AddressDOEditViewModel AddressDO { get; }

        public async Task EndEdit(IUnitOfWork uow)
        {
            await AddressDO?.EndEdit(uow);
        }

        public async Task<IEnumerable<IDataObject>> StartEditBySubjectId(IUnitOfWork uow, Uid subjectId)
        {
            var setAddress = await SetAdressDO(uow, subjectId);
			var principal = await _authenticationContext.GetPrincipal();
			var tenant = await uow.GetDataObjectOrNew<Tenant>(principal.TenantId.ToUidEx());
            _tenant = tenant;
            // _tenant was replaced under both properties, so bound views must re-read them.
            NotifyOfPropertyChange(nameof(TenantType));
            NotifyOfPropertyChange(nameof(Name));
            return new IDataObject[] { setAddress, _tenant };
        }

        private async Task<Address> SetAdressDO(IUnitOfWork uow, Uid subjectId)
        {
            var add = await uow.GetDataObjectOrNew<Address>(subjectId);
            await AddressDO.StartEdit(add);
            // Returns the entity held by the nested view model, which is the object its edits
            // apply to.
            return AddressDO.Address.Entity;
        }
    }
}
