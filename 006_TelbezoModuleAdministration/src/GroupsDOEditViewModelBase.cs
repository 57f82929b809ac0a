/*
 * Edits the group memberships held in one Groups data object. After StartEdit loads the non-system
 * groups, each change to Entries is followed by FillGroups, which rebuilds the displayed list
 * sorted by name. Dated groups carry a From/To period, edited through SelectedItem, From and To
 * and applied by SetPeriod. Selecting fills the dates, changing a date reevaluates CanSetPeriod,
 * and each rebuild clears the selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.DataObject;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Administration
{
    public abstract class GroupsDOEditViewModelBase : 
        ScreenTD,
        IDataObjectEditVM<Groups>
    {
        private IInformationProvider<GroupInfo, Uid> _groupInfoProvider;

        #region Fields

        private readonly ObservableCollection<Entry> _groups;
        private Groups _dfo;
        private IEnumerable<GroupInfo> _allGroups;
        private Entry _selectedItem;
        private LocalDate _from;
        private LocalDate _to;
        private bool _canSetPeriod;

        #endregion

        public class Entry
        {
            /// <summary>
            /// This counter is shared by every Entry. Each new Entry takes the next number, so
            /// entries rebuilt by FillGroups get new Ids even when they wrap the same GroupsEntry.
            /// </summary>
            static int id = 0;

            public Entry(GroupsEntry entry, GroupInfo info)
            {
                Id = id++;
                Item = entry;
                Info = info;
            }

            public int Id { get; }

            public GroupsEntry Item { get; }

            public GroupInfo Info { get; }
        }


        protected GroupsDOEditViewModelBase(IInformationProvider<GroupInfo, Uid> groupInfoProvider)
        {
            _groupInfoProvider = groupInfoProvider;
            _groups = new ObservableCollection<Entry>();
        }

        public IEnumerable<Entry> Groups => _groups;
        public IEnumerable<GroupInfo> AllGroups
        {
            get { return _allGroups; }
            set { SetProperty(ref _allGroups, value, () => this.AllGroups); }
        }
        public Entry SelectedItem
        {
            get { return _selectedItem; }
            set { if (SetProperty(ref _selectedItem, value, () => this.SelectedItem)) SetDates(); }
        }

        public LocalDate From
        {
            get { return _from; }
            set { if (SetProperty(ref _from, value, () => this.From)) EvalCanSetPeriond(); }
        }

        public LocalDate To
        {
            get { return _to; }
            set { if (SetProperty(ref _to, value, () => this.To)) EvalCanSetPeriond(); }
        }

        public bool CanSetPeriod
        {
            get { return _canSetPeriod; }
            private set { SetProperty(ref _canSetPeriod, value, () => this.CanSetPeriod); }
        }
        
        public async Task StartEdit(IDataObject d)
        {
            using (StatusWatch.SetBusy("edt"))
            {
                _dfo = (Groups)d;
                var allGroups = await _groupInfoProvider.GetAll();

                // System groups are left out and the rest are sorted by name. Entries of groups
                // missing from this list are hidden by FillGroups but stay in the data object.
                AllGroups = allGroups.Where(x => !x.Value.IsSystem).OrderBy(x => x.Value.Name).Select(x => x.Value).ToList();

                FillGroups();
            }
        }
        public bool CanAddGroup(GroupInfo group)
        {
            // A group is blocked while any of its entries is undated or open-ended (To is null or
            // at least MaxDate). For example, a dated group whose only entry ends before MaxDate
            // can be added again.
            return !_groups.Any(x => x.Item.GroupId == group.Id && (!x.Info.HasDate || (x.Item.To ?? LocalDate.MaxDate) >= LocalDate.MaxDate));
        }
        public void AddGroup(GroupInfo group)
        {
            GroupsEntry entry = new GroupsEntry()
            {
                GroupId = group.Id
            };
            if (group.HasDate)
            {
                // A dated group starts today and runs open-ended up to MaxDate. An undated group
                // keeps From and To unset.
                entry.From = LocalDate.Today;
                entry.To = new LocalDate(LocalDate.MaxDate);
            }
            _dfo.Entries.Add(entry);
            FillGroups();

            if (group.HasDate)
            {
                // Selecting comes after FillGroups, because FillGroups clears the selection. The
                // new entry is found again by group id and today's From, so its period can be
                // edited at once.
                SelectedItem = Groups.FirstOrDefault(x => x.Info.Id == group.Id && x.Item.From == entry.From);
            }
        }
        public void RemoveEntry(Entry entry)
        {
            if (entry != null)
            {
                _dfo.Entries.Remove(entry.Item);
                FillGroups();
            }
        }
        public void UnselectEntry()
        {
            SelectedItem = null;
        }
        public void SelectEntry(Entry entry)
        {
            SelectedItem = entry;
        }
        public bool CanSelectEntry(Entry entry)
        {
            return entry != null && entry.Info.HasDate;
        }
        public void RemoveGroupByName(string name)
        {
            if(!CanRemoveGroupByName(name)) return;
            
            var gdo = AllGroups.FirstOrDefault(x => x.Name == name);
            // CanRemoveGroupByName has already ensured that gdo exists and is undated. Only the
            // first entry for that group is removed.
            var g = _dfo.Entries.FirstOrDefault(x => x.GroupId == gdo.Id);
            if(g == null)
                return;
            _dfo.Entries.Remove(g);
            FillGroups();
        }

        public bool CanRemoveGroupByName(string name)
        {
            var gdo = AllGroups.FirstOrDefault(x => x.Name == name);
            return gdo != null && !gdo.HasDate;
        }

        public void SetPeriod()
        {
            // SelectedItem must be set; CanSetPeriod is only true when it is. An empty From
            // becomes MinDate, an empty To becomes the day end of MaxDate, and the rebuild
            // afterwards drops the selection.
            SelectedItem.Item.From = new LocalDate((From ?? LocalDate.MinDate).Date);
            SelectedItem.Item.To = new LocalDate((To ?? LocalDate.MaxDate).DayEndDate());
            FillGroups();
        }

        private void SetDates()
        {
            LocalDate from = null;
            LocalDate to = null;

            if (SelectedItem != null)
            {
                // Dates sitting at MinDate or MaxDate are shown as empty fields, so an open-ended
                // entry shows no To date.
                if (SelectedItem.Item.From != null && SelectedItem.Item.From > LocalDate.MinDate)
                {
                    from = SelectedItem.Item.From;
                }
                if (SelectedItem.Item.To != null && SelectedItem.Item.To < LocalDate.MaxDate)
                {
                    to = SelectedItem.Item.To;
                }
            }

            this.From = from;
            this.To = to;
        }

        private void EvalCanSetPeriond()
        {
            bool b = false;
            if (SelectedItem != null && SelectedItem.Info.HasDate)
            {
                // Empty fields are compared as the same bounds, so an empty field and a stored
                // MinDate or MaxDate count as equal and do not enable SetPeriod.
                b = (this.From ?? LocalDate.MinDate) != (SelectedItem.Item.From ?? LocalDate.MinDate)
                    || (this.To ?? LocalDate.MaxDate) != (SelectedItem.Item.To ?? LocalDate.MaxDate);
            }
            CanSetPeriod = b;
        }

        private void NotifyCanAddGroupChanged()
        {
            var s = AllGroups;
            // Setting null and then the same list makes AllGroups change twice. This raises
            // notifications even though the list itself is the same.
            AllGroups = null;
            AllGroups = s;
        }

        private void FillGroups()
        {
            // entry can be changed but not remain selected, we don't have a key to reset it properly
            SelectedItem = null;

            if (AllGroups != null && _dfo != null)
            {
                _groups.RemoveAll();

                // Each data entry is paired with its group by id; entries with no matching group
                // are not shown.
                var groups = _dfo.Entries.Select(e => new Entry(e, AllGroups.FirstOrDefault(x => x.Id == e.GroupId)))
                    .Where(x => x.Info != null)
                    .OrderBy(x => x.Info.Name);
                foreach (var g in groups)
                {
                    _groups.Add(g);
                }
                NotifyCanAddGroupChanged();
            }
        }


    }
}
