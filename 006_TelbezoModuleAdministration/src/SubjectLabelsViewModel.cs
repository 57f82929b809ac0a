/*
 * Lets the user move label names between two lists for a Name record. Entries holds the record's
 * current labels with category "Label" and type 4; Entries2 holds the other known labels of that
 * kind, loaded by a query. StartEdit fills both lists, whether reached directly, by subject id or
 * by id. Add and Remove move one label from one list to the other and keep the target list sorted
 * and distinct. EndEdit writes Entries back to the record as a sorted, comma-joined string. It
 * depends on StartEdit having received a Name first, because only StartEdit sets _name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Labels;
using Name = Telbezo.Data.Adm.Name;
using Telbezo.Data.DataObject;
using Telbezo.Data.UnitOfWork;

namespace Telbezo.Module.Administration
{
    public class SubjectLabelsViewModel : INotifyPropertyChanged, IDataObjectEditVM<Name>,
        IDataObjectEditBySubjectIdVM, IDataObjectEditByIdVM, IDataObjectEndEditVM
    {
        private readonly ICmdQryEngine _cmdQryEngine;
        private Name _name;

        private string[] _allLabels;
        private string[] _entries;
        private string[] _entries2;

        public SubjectLabelsViewModel(ICmdQryEngine cmdQryEngine)
        {
            _cmdQryEngine = cmdQryEngine;

            // Starting empty means the properties and the LINQ calls never see null before
            // StartEdit runs.
            _allLabels = [];
            _entries = [];
            _entries2 = [];
        }

        public async Task StartEdit(IDataObject d)
        {
            if (d is Name name)
            {
                _name = name;

                // Blank or null label names are dropped so they never appear as entries.
                Entries = name.GetLabels().Where(x => x.Category == "Label" && x.LabelType == 4)
                    .Select(x => x.Name).Where(x => !string.IsNullOrEmpty(x)).ToArray();

                var q = new GetLabelNames
                {
                    InludeHidden = false,
                    LabelType = 4,
                    Category = "Label"
                };
                // The query excludes hidden labels, so Entries2 only offers visible ones.
                _allLabels = await _cmdQryEngine.QueryEx(q);

                // Except works as a set and also removes duplicates: all labels {A,B,B,C} minus
                // entries {B} gives {A,C}.
                Entries2 = _allLabels.Except(Entries).ToArray();
            }
        }

        public string[] Entries
        {
            get => _entries;
            set
            {
                // This compares array references, not contents, so any new array raises the event.
                // A null value is stored as an empty array.
                if (_entries != (value ?? []))
                {
                    _entries = value ?? [];
                    RaisePropertyChanged();
                }
            }
        }

        public string[] Entries2
        {
            get => _entries2;
            private set
            {
                _entries2 = value;
                RaisePropertyChanged();
            }
        }

        public void Remove(string label)
        {
            Entries = Entries.Where(x => x != label).ToArray();
            // The label returns to the pool in sorted order: Entries2 {A,C} after Remove("B")
            // becomes {A,B,C}.
            Entries2 = Entries2.Where(x => x != label).Union([label]).OrderBy(x => x).Distinct().ToArray();
        }

        public void Add(string label)
        {
            Entries2 = Entries2.Where(x => x != label).ToArray();
            // Union skips a label already present: Entries {A,C} after Add("B") becomes {A,B,C},
            // and Add("A") leaves it as {A,C}.
            Entries = Entries.Union([label]).OrderBy(x => x).Distinct().ToArray();
        }

        public async Task<IEnumerable<IDataObject>> StartEditBySubjectId(IUnitOfWork uow, Uid subjectId)
        {
            // A null result fails the Name pattern in StartEdit, which leaves both lists
            // unchanged; it is still returned in the one-element array.
            var st = await uow.DoE.GetDataObjectRepository<Name>().GetDataObject(subjectId);
            await StartEdit(st);
            return [st];
        }

        public Task EndEdit(IUnitOfWork uow)
        {
            // Entries {C,A} yields "A,C". This only sets the property on the record; nothing is
            // saved here.
            _name.Labels = string.Join(",", Entries.OrderBy(x => x));
            return Task.CompletedTask;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public async Task<IDataObject> StartEditById(IUnitOfWork uow, Uid id)
        {
            // Same flow as StartEditBySubjectId, but it looks up by the object's own id and
            // returns the single object.
            var st = await uow.DoE.GetDataObjectRepository<Name>().GetDataObjectById(id);
            await StartEdit(st);
            return st;
        }
    }
}
