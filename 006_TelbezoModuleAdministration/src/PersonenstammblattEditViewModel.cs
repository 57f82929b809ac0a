/*
 * Loads a Personenstammblatt data object for editing and exposes it through Stammdaten. The object
 * is found either by its own id or by its subject.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.DataObject;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Administration
{
    public class PersonenstammblattEditViewModel : ScreenTD,
        IDataObjectEditByIdVM, IDataObjectEditBySubjectIdVM
    {
        private Personenstammblatt _stammdaten;

        public Personenstammblatt Stammdaten => _stammdaten;

        public async Task<IDataObject> StartEditById(IUnitOfWork uow, Uid id)
        {
            // Loading by id reads an existing object only; no new one is created here.
            _stammdaten = await uow.DoE.GetDataObjectRepository<Personenstammblatt>().GetDataObjectById(id);
            return _stammdaten;
        }

        public async Task<IEnumerable<IDataObject>> StartEditBySubjectId(IUnitOfWork uow, Uid subjectId)
        {
            // Loading by subject creates a new object when the subject has none.
            _stammdaten = await uow.GetDataObjectOrNew<Personenstammblatt>(subjectId);
            return new[] { _stammdaten };
        }
    }
}
