/*
 * Creates a new subject through a step supplied by a subclass, optionally lets the user edit its
 * name, then commits or rolls back the unit of work and publishes the new id as the current
 * entity. The public Create clears the current value first, calls the protected overload with the
 * unit of work, and publishes only when creation succeeded. _currentExportKey, set by subclasses,
 * selects the current-entity slot and, when a dialog is shown, the subject attribute.
 */
using System;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Services;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure.Current;

namespace Telbezo.Module.Administration.CreateSubject
{
    public abstract class CreateSubjectStrategy : ICreateSubjectStrategy
    {
        private IUnitOfWorkManager _unitOfWorkManager;
        private IEditDataObjectStrategy _editDataObjectStrategy;
        private ICurrentEntityMediator _currentEntityMediator;
        private IInformationProviderFactory _informationProviderFactory;
        protected string _currentExportKey;

        /// <summary>
        /// Subclasses create the record inside the given unit of work and return its id, or
        /// Uid.Empty or null when nothing was created.
        /// </summary>
        protected abstract Task<Uid> Create(IUnitOfWork uow, bool showDialog);

        protected CreateSubjectStrategy(IUnitOfWorkManager uoWManager, IEditDataObjectStrategy editDataObjectStrategy, ICurrentEntityMediator currentEntityMediator, IInformationProviderFactory informationProviderFactory)
        {
            _unitOfWorkManager = uoWManager;
            _editDataObjectStrategy = editDataObjectStrategy;
            _currentEntityMediator = currentEntityMediator;
            _informationProviderFactory = informationProviderFactory;
        }

        public async Task<Uid> Create(bool showDialog, bool commit)
        {
            var current = _currentEntityMediator.ResolveCurrent<Uid>(_currentExportKey);
            // Cleared up front, so no current entity is set while creation is in progress.
            current.Current = null;
 
            var uow = _unitOfWorkManager.GetUoW();
            var clientUid = await Create(uow, showDialog);
            if (clientUid != Uid.Empty && clientUid != null)
            {
                var createResult = true;
                if (showDialog)
                {
                    // Only the employee and client keys are mapped; any other key throws before
                    // editing starts.
                    var attr = _currentExportKey switch
                    {
                        "current_employee" => SubjectAttribute.Employee,
                        "current_client" => SubjectAttribute.Client,
                        _ => throw new InvalidOperationException()
                    };
                    _informationProviderFactory.OfSubjectAttribute().Set(clientUid, (long)attr);

                    createResult = await _editDataObjectStrategy.Edit(uow, clientUid, DataObjectInfo.Create(DataObjectType.Name));
                    var name = await uow.DoE.GetDataObjectRepository<Telbezo.Data.Adm.Name>().GetDataObject(
                        clientUid);
                    // Creation fails if the edit was declined, or if the name is missing or has an
                    // empty Name1.
                    createResult = createResult && name!=null && !string.IsNullOrEmpty(name.Name1);
                }
     
                if (createResult)
                {
                    if (commit)
                    {
                        // When commit is false, the changes stay pending in the unit of work for
                        // the caller.
                        await uow.DoE.CommitAsync();
                    }
     
                    current.Current = null;
                    current.Current = clientUid;
                }
                else
                {
                    // The rollback discards what the subclass created, yet clientUid is still
                    // returned.
                    uow.DoE.Rollback();
                }
            }
     
            return clientUid;
        }
    }
}
