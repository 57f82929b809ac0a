/*
 * Loads a subject's plan reasons and plan tasks, repairs the reason sort values where needed, and
 * builds Entries, a display list of reasons that each carry their flattened tasks. Load must run
 * before anything else, because it stores the unit of work and the two collections that FillList,
 * the Can checks and the move methods all read. Each move changes sort values on the loaded
 * objects and then rebuilds Entries through FillList.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Edit;
using Telbezo.Data.DM;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;
using Telbezo.Common;

namespace Telbezo.Module.Care
{
    public class PlanSortingViewModel : ScreenTD
    {
        public class EntryReason
        {
            public Uid    ID    { get; set; }
            public string Title { get; set; }
            public int    Sort  { get; set; }

            public List<EntryTask> Tasks { get; set; }
        }

        public class EntryTask
        {
            public Uid    ID       { get; set; }
            public int    SID      { get; set; }
            public string Keyword  { get; set; }
            public string Interval { get; set; }
            public int    Sort     { get; set; }
        }

        /// <summary>
        /// Set by Load and not read again in the methods of this class.
        /// </summary>
        IUnitOfWork _uow;
        IEnumerable<PlanReason> _planReasons;
        IEnumerable<PlanTasks> _planTasks;

        List<EntryReason> _entries;

        public List<EntryReason> Entries
        {
            get => _entries;
            set => SetProperty(ref _entries, value, () => Entries);
        }

        private readonly ISystemClock _systemClock;

        public PlanSortingViewModel(ISystemClock systemClock)
        {
            _systemClock = systemClock;
        }

        public async Task Load(IUnitOfWork uow, Uid subjectId)
        {
            _uow = uow;

            // Both queries start before either is awaited, so they run concurrently, and WhenAll
            // waits for both of them.
            var pR = _uow.DoE.GetDataObjectRepository<PlanReason>().GetDataObjects(subjectId, LocalDate.Yesterday);
            var pT = _uow.DoE.GetDataObjectRepository<PlanTasks>().GetDataObjects(subjectId, LocalDate.Yesterday);

            await Task.WhenAll(pR, pT);

            // Drops reasons that ended before yesterday; FillList then filters again against
            // today, so a reason that ended yesterday is still counted by the Min and Max checks
            // but is not shown.
            _planReasons = pR.Result.Where(x => (x.To == LocalDate.Null || x.To >= LocalDate.Yesterday)).ToList();
            _planTasks = pT.Result.ToList();

            EnsureReasonsAreSorted();

            FillList();
        }

        private void EnsureReasonsAreSorted()
        {
            // Renumbering is needed only when a reason has Sort 0 or two reasons share the same
            // Sort.
            bool fix = _planReasons.Any(x => x.Sort == 0) || _planReasons.GroupBy(x => x.Sort).Any(x => x.Count() > 1);

            if( fix == false )
                return;

            int sort = PlanReason.SortDistance;

            // The existing order is kept, with ties broken by title, and reasons are renumbered
            // SortDistance, 2×SortDistance and so on, which leaves gaps for the midpoint moves.
            foreach( var p in _planReasons.OrderBy(x => x.Sort).ThenBy(x => MarkdownScanner.GetTitle(x.Text)) )
            {
                p.Sort = sort;
                sort += PlanReason.SortDistance;
            }
        }

        private void FillList()
        {
            // EntryTask.ID is the owning PlanTasks id and SID is the task definition's id, and
            // TaskMove needs both of them to find the definition again.
            Entries = _planReasons
                .Where(x => (x.To == LocalDate.Null || x.To >= _systemClock.LdToday()))
                .Select(x => new EntryReason
                {
                    ID = x.Id,
                    Title = MarkdownScanner.GetTitle(x.Text),
                    Sort = x.Sort,
                    Tasks = _planTasks
                        .Where(y => y.PlanReasonId == x.Id)
                        .SelectMany(y => y.Tasks.Select(z => new EntryTask
                        {
                            ID = y.Id,
                            SID = z.Id,
                            Keyword = z.Keyword,
                            Sort = z.Sort,
                            Interval = z.Interval,
                        }))
                        .OrderBy(y => y.Sort)
                        .ThenBy(y => y.Keyword)
                        .ToList()
                })
                .OrderBy(x => x.Sort)
                .ThenBy(x => x.Title)
                .ToList();
        }

        /// <summary>
        /// Compares against all loaded reasons, including ones FillList hides.
        /// </summary>
        public bool CanReasonUp(EntryReason reason)
            => (reason is not null) && reason.Sort != _planReasons.Min(x => x.Sort);
        public void ReasonUp(EntryReason reason)
        {
            Uid id = reason.ID;
            ReasonMove(id, -1);
        }

        public bool CanReasonDown(EntryReason reason)
            => (reason is not null) && reason.Sort != _planReasons.Max(x => x.Sort);
        public void ReasonDown(EntryReason reason)
        {
            Uid id = reason.ID;
            ReasonMove(id, 1);
        }

        private void ReasonMove(Uid id, int dir)
        {
            var reasonByID = _planReasons.First(x => x.Id == id);
            var entryByID = Entries.First(x => x.ID == id);
            int index = Entries.IndexOf(entryByID);
            // The new sort is placed between the neighbour in the move direction and the entry
            // beyond it, for example moving up from index 2 in [1000,2000,3000] gives sort1=2000,
            // sort2=1000, mid=1500.
            int otherIndex = index + dir;

            // At either end of the list nothing changes, but Entries is still rebuilt.
            if (otherIndex >= 0 && otherIndex < Entries.Count)
            {
                int sort1 = Entries[otherIndex].Sort;
                otherIndex += dir;
                int sort2;
                if (otherIndex >= 0 && otherIndex < Entries.Count && sort1 != Entries[otherIndex].Sort)
                    sort2 = Entries[otherIndex].Sort;
                else
                    sort2 = sort1 + 1000 * dir;
                // Halving each value separately avoids overflowing the sum, but it drops
                // remainders, for example 3/2+5/2 gives 3.
                int mid = sort1 / 2 + sort2 / 2;
                if (mid == reasonByID.Sort)
                    mid = sort1 + 500 * dir;
                reasonByID.Sort = mid;
            }

            FillList();
        }

        /// <summary>
        /// Single throws unless exactly one PlanTasks has this ID.
        /// </summary>
        public bool CanTaskUp(EntryTask task)
            => (task is not null) && task.Sort != _planTasks.Single(x => x.Id == task.ID).Tasks.Min(x => x.Sort);
        public void TaskUp(EntryTask task)
            => TaskMove(task.ID, task.SID, -1);

        public bool CanTaskDown(EntryTask task)
            => (task is not null) && task.Sort != _planTasks.Single(x => x.Id == task.ID).Tasks.Max(x => x.Sort);
        public void TaskDown(EntryTask task)
            => TaskMove(task.ID, task.SID, 1);

        private void TaskMove(Uid id, int sid, int direction)
        {
            // The definition is reordered through an edit strategy over the PlanTasks object, and
            // after ApplyChanges the list is rebuilt from _planTasks.
            PlanTasksEditStrategy editStrategy = new(_planTasks.Single(x => x.Id == id), _systemClock, Common.Interval.TimingContext.Default, false);
            PlanTaskDefinitionEditEntry2 editEntry = editStrategy.DataObject.Tasks.Single(x => x.Definition.Id == sid);
            editStrategy.DataObject.Sort(editEntry, direction);
            editStrategy.ApplyChanges();
            FillList();
        }
    }
}
