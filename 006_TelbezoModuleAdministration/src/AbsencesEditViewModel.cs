using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.DataObject;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Administration
{
    /// <summary>
    /// Edits the absences of a client (registered for Absences.DoInfo, "Abwesenheit"). The view
    /// edits the keyword of the latest absence; a keyword typed while the client has none starts
    /// a new entry.
    /// </summary>
    public class AbsencesEditViewModel : NotifyPropertyChangedBase, IDataObjectEditBySubjectIdVM, IDataObjectEndEditVM
    {
        private Absences _absences;

        public string EditKeyword
        {
            get => _absences?.Entries.LastOrDefault()?.Keyword ?? string.Empty;
            set
            {
                var entry = _absences.Entries.LastOrDefault();
                if (entry == null)
                {
                    entry = new AbsencesEntry { Id = 1 };
                    _absences.Entries.Add(entry);
                }
                entry.Keyword = value ?? string.Empty;
                NotifyOfPropertyChange(nameof(EditKeyword));
            }
        }

        public async Task<IEnumerable<IDataObject>> StartEditBySubjectId(IUnitOfWork uow, Uid subjectId)
        {
            _absences = await uow.GetDataObjectOrNew<Absences>(subjectId);
            NotifyOfPropertyChange(nameof(EditKeyword));
            return new IDataObject[] { _absences };
        }

        // The entries are changed in place on the edited data object, so the unit of work already
        // holds them.
        public Task EndEdit(IUnitOfWork uow) => Task.CompletedTask;
    }
}
