/*
 * Backs a delegation form: once both dates are set, it loads the subject's signing plan for that
 * range and keeps only plan tasks with at least one sick-cause schedule in it. Each task appears
 * as a selectable entry, and toggling one adds or removes its task in the stored Delegation.
 * Schedules regroups the selected entries' schedules by day and ISO week. Changing From or To, or
 * receiving new data, reloads the entries, and the subject id comes from the form context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Telbezo.Common.Interval;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Care.SSR;

namespace Telbezo.Data.Forms.Delegations
{
    public class DelegationViewModel : FormViewModelBase<Delegation>, IFormVMWithKeyword
    {
        /// <summary>
        /// Entries shown to the user, rebuilt by LoadPlan and replaced one at a time by
        /// ChangePTask; PTasks exposes a copy.
        /// </summary>
        private readonly List<Entry> _pTasks;
        private readonly TimingContext _timingContext;

        //--------------------------------------------------------------------------------------------------------------
        private ISigningSubjectRepository _subjectRepository;

        public DelegationViewModel(ISigningSubjectRepository ssr)
        {
            _subjectRepository = ssr;
            // Default timing info is used when expanding each plan task into dated schedules.
            _timingContext = new TimingContext(TimingInfo.Default);
            _pTasks = [];
        }

        public string Keyword => Data.Keyword;

        public record Entry(bool IsSelected, PTask PTask, SigningSchedule[] Schedules);

        public DateTime? From
        {
            get => Data.From.ToDateTimeEx();
            set
            {
                // Only a real change triggers a reload; LoadPlan is started but not awaited, so
                // the setter returns before the entries refresh.
                if (SetProperty(value?.ToLocalDateEx(), fieldName: "From")) 
                    LoadPlan();
            }
        }

        public DateTime? To
        {
            get => Data.To.ToDateTimeEx();
            set
            {
                if (SetProperty(value?.ToLocalDateEx(), fieldName: "To")) 
                    LoadPlan();
            }
        }

        public string At
        {
            get => Data.At;
            set => SetProperty(value, fieldName: "At");
        }

        public Entry[] PTasks => _pTasks.ToArray();

        /// <summary>
        /// Outer key is the ISO week number, inner key the calendar day, and each inner group holds
        /// the selected entries' schedules sorted by date; two schedules on a Monday and a Tuesday
        /// of one week give one outer group with two inner ones.
        /// </summary>
        public IEnumerable<IGrouping<int, IGrouping<LocalDate, SigningSchedule>>> Schedules
        {
            get
            {
                return PTasks
                    .Where(x => x.IsSelected)
                    .SelectMany(x => x.Schedules)
                    .OrderBy(x => x.Date)
                    .GroupBy(x => x.Date.Date)
                    .GroupBy(x => ISOWeek.GetWeekOfYear(x.Key.ToDateTime()));
            }
        }
        
        /// <summary>
        /// The entry passed in carries its state before the click. An unselected entry has its task
        /// added to Data.PTasks unless one with that Id is already there, and a selected one has
        /// the matching task removed. The stored entry is then replaced by a copy with IsSelected
        /// flipped.
        /// </summary>
        public void ChangePTask(Entry entry)
        {
            if(entry == null)
                return;
            var ptask = Data.PTasks.Where(x => x.Id == entry.PTask.Id).FirstOrDefault();
            if (!entry.IsSelected)
            {
                if (ptask == null)
                    Data.PTasks.Add(entry.PTask);
            }
            else 
            {
                if (ptask != null)
                    Data.PTasks.Remove(ptask);
            }

            // Lookup uses record equality, so the entry must be one taken from PTasks.
            int i = _pTasks.IndexOf(entry);
            _pTasks[i] = entry with {IsSelected = !entry.IsSelected};
            
            RaisePropertyChanged(nameof(PTasks));
            RaisePropertyChanged(nameof(Schedules));
        }
        
        protected override async Task SetData(FormContext context, Delegation data)
        {
            // Base data must be set first because LoadPlan reads Data and Context.
            await base.SetData(context, data);
            await LoadPlan();
        }

        private async Task LoadPlan()
        {
            // Loading stops without change while either bound date is unset.
            var subjectId = Context.GetValue<Uid>("SubjectId");
            if(From == null)
               return;
            if(To == null)
               return;

            var range = new DateRange(From.Value, To.Value);
            // Of the optional plan parts, only absences are requested; notes and tokens are
            // switched off.
            var plan = await _subjectRepository.GetAsync(subjectId, range, x =>
            {
                x.RNotes = false;
                x.Tokens = false;
                x.Absences = true;
            });
            _pTasks.Clear();
            // An entry starts selected when Data already holds a task with the same Id, so saved
            // choices survive a reload; tasks with no Sick schedule in the range are dropped.
            _pTasks.AddRange(plan.PTasks
                .Select(x => new Entry(
                    Data.PTasks.Where(xx => xx.Id == x.Id).Any(),
                    x,
                    new ScheduleForPlanTask(x, _timingContext)
                        .GetSchedules(range.Date, range.To).ToArray()
                ))
                .Where(x => x.Schedules.Where(a => a.Cause == Cause.Sick).Count() > 0)
            );
            RaisePropertyChanged(nameof(PTasks));
            RaisePropertyChanged(nameof(Schedules));
        }
    }
}
