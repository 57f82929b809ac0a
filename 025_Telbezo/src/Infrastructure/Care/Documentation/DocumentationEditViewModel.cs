/*
 * Runs an editing session for one subject's documentation on a single day. The session gathers
 * signing schedules and plan tasks into message containers, lets the user attach signing messages
 * to them (done, not done, postpone, edit, revoke, extra tasks), and collects the resulting
 * messages on commit. Initialize must run first: it resets the per-day state, loads the display
 * name, removes duplicate plan tasks, builds the sidebar containers, then calls the OnInitialize
 * hook, while FillContainers turns that state into list entries. Most actions that build a message
 * stamp a done time from the selected timing, pass the message through every registered
 * initializer and, while _changeList is set, move the container within the list. KickClose runs
 * every cleaner over the gathered messages once and publishes them through DocumentationMessages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Common.Interval;
using Telbezo.Common.Session;
using Telbezo.Common.UI;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Standards;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Standards;

namespace Telbezo.Infrastructure.Care.Documentation
{
    /// <summary>
    /// The per-day state (_planTasks, _schedules, _range, _isKicked, _documentationMessages) is
    /// reset by Initialize, so calling Initialize again starts a fresh session for another subject
    /// or day.
    /// </summary>
    public class DocumentationEditViewModel : DocumentationEditBaseViewModel, IDisposable
    {
        /// <summary>
        /// Every injected initializer is run on each new message in InitializeMessage, and every
        /// cleaner on each gathered message in CleanMessage.
        /// </summary>
        private readonly IEnumerable<IDocumentationMessageInitializer> _signingMessageInitializer;
        private readonly IEnumerable<IDocumentationMessageCleaner> _signingMessageCleaner;
        private readonly ObservableCollection<PTask> _planTasks = new ObservableCollection<PTask>();
        private readonly StandardTasksSearchStrategy _standardTasksSearchStrategy;
        private readonly IInformationProvider<string, Uid> _subjectNameProvider;
        private readonly ActionCommandAsync<Uid> _addStandardTaskCmd;
        private readonly FlyoutCurrentStandardTasks _flyoutCurrentStandardTasks;
        private bool _isPlanTaskListVisible;
        private readonly ICmdQryEngine _standardQryEngine;
        protected readonly ISystemClock _systemClock;
        /// <summary>
        /// When true, actions reposition the affected container by removing and re-adding it. When
        /// false, SetDoneOnDemand swaps the entry in place and the other actions only set the
        /// message. It is protected so derived classes can change the behaviour.
        /// </summary>
        protected bool _changeList = true;
        /// <summary>
        /// Empty until Initialize creates the standard-task and sidebar-toggle containers;
        /// FillContainers always appends these after the schedule and on-demand containers.
        /// </summary>
        private DocumentationMessageContainer[] _otherContainers = Array.Empty<DocumentationMessageContainer>();
        /// <summary>
        /// Holds the whole day passed to Initialize, and FillContainers tests unsigned schedules
        /// against it.
        /// </summary>
        protected DateRange _range;

        public DocumentationEditViewModel(IEnumerable<IDocumentationMessageInitializer> signingMessageInitializer,
            IEnumerable<IDocumentationMessageCleaner> signingMessageCleaner,
            StandardTasksSearchStrategy standardTasksSearchStrategy,
            ICmdQryEngine standardQryEngine,
            IInformationProviderFactory informationProviderFactory,
            FlyoutCurrentStandardTasks flyoutCurrentStandardTasks,
            IAuthenticationContext authenticationContext,
            IDataCollectorFactory dataCollectorFactory,
            ITimingContextProvider timingContextProvider,
            ISystemClock systemClock)
            : base(authenticationContext, timingContextProvider)
        {
            _signingMessageInitializer = signingMessageInitializer;
            _signingMessageCleaner = signingMessageCleaner;
            _standardTasksSearchStrategy = standardTasksSearchStrategy;
            _standardQryEngine = standardQryEngine;
            // With no factory there is no provider, and the display name then starts with an empty
            // subject name.
            _subjectNameProvider = informationProviderFactory?.OfName();
            _addStandardTaskCmd = ActionCommand.CreateAsync<Uid>("hinzufügen", AddStandardTask);
            _flyoutCurrentStandardTasks = flyoutCurrentStandardTasks;
            // Hands the add command to the flyout, so picking a standard task there ends in
            // AddStandardTask.
            _flyoutCurrentStandardTasks?.SetAction(_addStandardTaskCmd);
            FlyoutCurrentStandardTasks = _flyoutCurrentStandardTasks;
            DataCollectorFactory = dataCollectorFactory;
            _systemClock = systemClock;
        }

        public IDataCollectorFactory DataCollectorFactory { get; }

        public FlyoutCurrentStandardTasks FlyoutCurrentStandardTasks { get; }

        /// <summary>
        /// A new read-only wrapper is created on every read: bindings follow changes to _planTasks
        /// but cannot modify it.
        /// </summary>
        public IEnumerable<PTask> PlanTasksText => new ReadOnlyObservableCollection<PTask>(_planTasks);

        public bool IsPlanTaskListVisible
        {
            get { return _isPlanTaskListVisible; }
            set
            {
                if (_isPlanTaskListVisible == value)
                    return;

                _isPlanTaskListVisible = value;
                OnPropertyChanged(nameof(IsPlanTaskListVisible));
            }
        }

        private bool _isKicked;
        private SigningSchedule[] _schedules;

        /// <summary>
        /// Assigned only by KickClose, and PropertyChanged is raised only when the new value is not
        /// Equals to the current one.
        /// </summary>
        public IEnumerable<IDocumentationMessage> DocumentationMessages { get => _documentationMessages; private set
            {
                if (Equals(_documentationMessages, value))
                    return;

                _documentationMessages = value;
                OnPropertyChanged(nameof(DocumentationMessages));
            } }
        private IEnumerable<IDocumentationMessage> _documentationMessages;

        public string DisplayName { get => _displayName; private set
            {
                if (String.Equals(_displayName, value, StringComparison.Ordinal))
                    return;

                _displayName = value;
                OnPropertyChanged(nameof(DisplayName));
            } }

        private string _displayName;

        /// <summary>
        /// Postpone uses this offset only when no postpone message already exists in the list; it
        /// starts at 1.
        /// </summary>
        public int PostponeDays { get => _postponeDays; set
            {
                if (_postponeDays == value)
                    return;

                _postponeDays = value;
                OnPropertyChanged(nameof(PostponeDays));
            } }

        private int _postponeDays = 1;

        /// <summary>
        /// Requires non-null schedules and ptasks, because both are enumerated without a check.
        /// </summary>
        public async Task Initialize(
            Uid subjectId,
            LocalDate date,
            IEnumerable<SigningSchedule> schedules,
            IEnumerable<PTask> ptasks)
        {
            await InitializeBase(subjectId, date);
            _planTasks.Clear();
            // Clears the previous session's result through the field, so no change notification is
            // raised for the reset.
            _documentationMessages = null;
            _isKicked = false;
            // An array is kept as is, and any other sequence is copied once, so FillContainers can
            // enumerate it repeatedly.
            _schedules = schedules as SigningSchedule[] ?? schedules.ToArray();
            _range = DateRange.WholeDay(date);

            var subjectName = String.Empty;
            if (_subjectNameProvider != null)
            {
                subjectName = await _subjectNameProvider.GetAsync(SubjectId);
            }

            DisplayName = subjectName + " - " + date.ToString("dddd dd.MM.yyyy");

            // Orders tasks whose interval matches the on-demand pattern first (key 0) and all
            // others after (key 1). OrderBy is stable, so input order holds within each group.
            // Combined with the keyword check below, an on-demand task wins over a regular task
            // with the same keyword.
            foreach (var pt in ptasks.OrderBy(x => IntervalIncrementorFactory.OnDemandPattern.IsMatch(x.Interval) ? 0 : 1))
            {
                // Keeps only the first task for each definition keyword, and later duplicates are
                // dropped.
                if (_planTasks.All(x => x.Definition.Keyword != pt.Definition.Keyword))
                {
                    _planTasks.Add(pt);
                }
            }

            // Built after the subject name is loaded, because the standard-task container receives
            // the result of Name.IsBeratung on that name.
            _otherContainers = new DocumentationMessageContainer[] {
                new FromStandardTasksMessageContainer(Data.Adm.Name.IsBeratung(subjectName), _standardTasksSearchStrategy, AddStandardTask),
                new ToggleSideBarMessageContainer(ToggleStandardTasks, TogglePlanTasks),
            };

            // The hook runs last, so overrides see the reset state, the display name and the
            // sidebar containers already in place.
            await OnInitialize(subjectId, date, schedules, ptasks);
        }

        protected virtual Task OnInitialize(
            Uid subjectId,
            LocalDate date,
            IEnumerable<SigningSchedule> schedules,
            IEnumerable<PTask> ptasks)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Rebuilds all entries from the current state: the filtered schedules first, then
        /// on-demand plan tasks, then the fixed sidebar containers. Nothing here calls it, so it
        /// must follow Initialize before entries appear.
        /// </summary>
        protected void FillContainers()
        {
            ClearEntries();

            List<DocumentationMessageContainer> containers = new List<DocumentationMessageContainer>();

            if (_schedules != null)
            {
                // Drops on-demand plans, schedules whose token is deleted, and schedules whose
                // token belongs to another owner. It then keeps a schedule if it is already
                // signed, is a whole-day item (zero span at midnight), or falls within _range by
                // day, hour and minute. For example, an unsigned schedule at 08:00 with zero span
                // is kept only through the range test.
                var currentSchedules = _schedules
                    .Where(x => !x.IsOnDemandPlan())
                    .Where(x => x.TaskToken == null || !x.TaskToken.Deleted)
                    .Where(x => x.TaskToken == null || x.TaskToken.OwnerId == OwnerId)
                    .Where(x => x.SignCode != SignCode.None || (x.Span == TimeSpan.Zero && x.Date == x.Date.Date) || _range.IsWithin(x.Date, x.Span, DateRange.IsWithinMode.DDHHMM));

                foreach (var s in currentSchedules)
                {
                    var container = new SigningScheduleMessageContainer
                    {
                        SigningSchedule = s,
                    };
                    // Shows the task note only for containers that are still unsigned.
                    container.ShowTaskNote = container.SignCode == SignCode.None;

                    containers.Add(container);
                }
            }

            foreach (var s in _planTasks)
            {
                if (IntervalIncrementorFactory.OnDemandPattern.IsMatch(s.Interval))
                {
                    // Lists an on-demand task only when its To value is later than Date.Date; one
                    // ending on or before that value is left out.
                    if (s.To > Date.Date)
                    {
                        containers.Add(new OnDemandTaskMessageContainer(s));
                    }
                }
            }

            containers.AddRange(_otherContainers);

            AddContainers(containers);
        }

        /// <summary>
        /// Opening the standard-task flyout hides the plan-task list, so these two toggles never
        /// leave both panels open.
        /// </summary>
        public void ToggleStandardTasks()
        {
            if (FlyoutCurrentStandardTasks.IsVisible)
            {
                FlyoutCurrentStandardTasks.Hide();
            }
            else
            {
                FlyoutCurrentStandardTasks.Show();
                IsPlanTaskListVisible = false;
            }
        }

        /// <summary>
        /// Flips the plan-task list and always hides the flyout, even when the list is being
        /// closed.
        /// </summary>
        public void TogglePlanTasks()
        {
            IsPlanTaskListVisible = !IsPlanTaskListVisible;
            FlyoutCurrentStandardTasks.Hide();
        }


        /// <summary>
        /// Does nothing when the id finds no standard task. Otherwise it builds a message for this
        /// subject and day, initializes it, adds it as a new container and makes that container
        /// current.
        /// </summary>
        public async Task AddStandardTask(Uid standardId)
        {
            var entity = await GetStandardTask(standardId);
            if (entity != null)
            {
                var msg = new SigningMessageAdditionalTaskToken
                {
                    SubjectId = SubjectId,
                    Keyword = entity.Keyword,
                    StandardTaskId = entity.Id,
                    Date = Date,
                    DataCollection = entity.GetDataCollection()
                };

                // Runs before InitializeMessage, so any time-key rewrite happens before the data
                // collection is copied into the sorted dictionary.
                SetDoneAt(msg);
                await InitializeMessage(msg);

                var container = new SigningScheduleMessageContainer { Message = msg };

                AddContainer(container, true);
                CurrentContainer = container;
            }
        }

        private async Task<StdTask> GetStandardTask(Uid id)
        {
            var qry = new FindStdTasks(new[] { id });
            var res = await _standardQryEngine.QueryAsync(qry);
            // Yields null when the query returns no task for the id.
            return qry.UnpackMany(res).FirstOrDefault();
        }

        /// <summary>
        /// Copies the definition's data collection, so SetDoneAt and the initializers change the
        /// message's own dictionary and not the plan task's definition.
        /// </summary>
        public async Task SetAdditionalPlaned(PTask planTask)
        {
            var msg = new SigningMessageAdditionalPlaned
            {
                PlanTask = planTask,
                Date = Date,
                DataCollection = planTask.Definition.DataCollection != null
                    ? new Dictionary<string, string>(planTask.Definition.DataCollection)
                    : null
            };

            SetDoneAt(msg);

            var container = new SigningScheduleMessageContainer { Message = msg, ShowTaskNote = true };

            await InitializeMessage(msg);

            AddContainer(container, true);
            CurrentContainer = container;
        }

        /// <summary>
        /// Turns an on-demand entry into a signed additional-planned message, building the data
        /// copy the same way as SetAdditionalPlaned.
        /// </summary>
        public async Task SetDoneOnDemand(OnDemandTaskMessageContainer container)
        {
            var msg = new SigningMessageAdditionalPlaned
            {
                PlanTask = container.Task,
                Date = Date,
                DataCollection = container.Task.Definition.DataCollection != null
                    ? new Dictionary<string, string>(container.Task.Definition.DataCollection)
                    : null
            };

            SetDoneAt(msg);

            var newContainer = new SigningScheduleMessageContainer { Message = msg, ShowTaskNote = true };

            await InitializeMessage(msg);

            if (_changeList)
            {
                AddContainer(newContainer, true);
                Remove(container);
            }
            else
            {
                // Swaps the on-demand entry for a new entry at the same index, so the item keeps
                // its place in its list.
                var (entry, list) = GetEntry(container);
                var index = list.IndexOf(entry);
                list.Remove(entry);
                list.Insert(index, new DocumentationEntry(newContainer, String.Empty, false));
            }
            CurrentContainer = newContainer;
        }

        /// <summary>
        /// Reuses the given container instead of creating one. The message carries the schedule's
        /// data collection and SignCode.Done, and the container is moved only while _changeList is
        /// set.
        /// </summary>
        public async Task SetDone(SigningScheduleMessageContainer container)
        {
            var msg = new SigningMessageSetDone
            {
                Schedule = container.SigningSchedule,
                SignCode = SignCode.Done,
                DataCollection = container.SigningSchedule.GetDataCollecion(),
            };
            SetDoneAt(msg);

            await InitializeMessage(msg);

            container.Message = msg;

            if (_changeList)
            {
                var (entry, list) = GetEntry(container);
                RemoveEntry(list, entry);
                AddContainer(container, true);
            }
        }

        /// <summary>
        /// Requires a schedule, no pending message on the container, and either no token or an
        /// unsigned token.
        /// </summary>
        public bool CanSetDone(SigningScheduleMessageContainer container)
        {
            var r = container?.SigningSchedule != null;
            if (r)
            {
                var s = container.SigningSchedule;
                r &= container.Message is null;
                r &= s.TaskToken == null || s.TaskToken.SignCode == SignCode.None;
            }
            return r;
        }

        public void SetNotDone(SigningScheduleMessageContainer container)
        {
            SetNotDone(container, null);
        }

        public void SetNotDone(SigningScheduleMessageContainer container, SignCode? signCode)
        {
            if (signCode is null)
            {
                // Takes the code of the first to-do item already marked with one of these five
                // codes, so a new not-done message follows the code used before. If the result
                // equals SignCode.None, NotRequired is used.
                signCode = ContainersToDo.OfType<IScheduleItem>()
                    .Where(x =>
                        x.SignCode == SignCode.DoneByOther || x.SignCode == SignCode.DoneBySelf
                        || x.SignCode == SignCode.NotPossible || x.SignCode == SignCode.NotRequired
                        || x.SignCode == SignCode.NotWelcomed
                    )
                    .Select(x => x.SignCode)
                    .FirstOrDefault();

                if (signCode == SignCode.None)
                {
                    signCode = SignCode.NotRequired;
                }
            }

            var msg = new SigningMessageSetNotDone
            {
                Schedule = container.SigningSchedule,
                SignCode = signCode.Value
            };

            container.Message = msg;

            if (_changeList)
            {
                Remove(container);
                AddContainer(container, true);
            }
        }

        /// <summary>
        /// Uses the same rules as postponing: the schedule must be settable as done and not an
        /// on-demand plan.
        /// </summary>
        public bool CanSetNotDone(SigningScheduleMessageContainer container)
        {
            return CanPostpone(container);
        }

        /// <summary>
        /// Adds a second container for the same schedule and leaves the original untouched. The
        /// message has no data collection, so InitializeMessage gives it an empty sorted
        /// dictionary.
        /// </summary>
        public async Task AddAdditionalPlaned(SigningScheduleMessageContainer container)
        {
            var msg = new SigningMessageAdditionalPlaned { Schedule = container.SigningSchedule };

            var sm = new SigningScheduleMessageContainer
            {
                SigningSchedule = container.SigningSchedule,
                Message = msg,
                ShowTaskNote = true
            };

            SetDoneAt(msg);

            await InitializeMessage(msg);

            AddContainer(sm, true);
            CurrentContainer = sm;
        }

        /// <summary>
        /// Only regular planned schedules that already have a token can take an extra planned
        /// entry.
        /// </summary>
        public bool CanAddAdditionalPlaned(SigningScheduleMessageContainer container)
        {
            return container?.SigningSchedule?.PlanedTask != null &&
                   !container.SigningSchedule.IsOnDemandPlan()
                   && container.SigningSchedule.TaskToken != null;
        }

        /// <summary>
        /// Reuses the DiffDays of the last postpone message in the list, so every postpone in a
        /// session shares one offset. For example, with PostponeDays at 3 the first postpone gets
        /// 3; after PostponeDays is set to 5, the next postpone still gets 3.
        /// </summary>
        public void Postpone(SigningScheduleMessageContainer container)
        {
            var diffDays = PostponeDays;
            var prevPostpone = ContainersAll
                .OfType<SigningScheduleMessageContainer>()
                .Where(x => x.Message is SigningMessagePostpone)
                .Select(x => (SigningMessagePostpone)x.Message)
                .LastOrDefault();
            if (prevPostpone is not null)
            {
                diffDays = prevPostpone.DiffDays;                
            }

            var msg = new SigningMessagePostpone { Schedule = container.SigningSchedule, DiffDays = diffDays };

            container.Message = msg;

            if (_changeList)
            {
                Remove(container);
                AddContainer(container, true);
            }
        }

        public bool CanPostpone(SigningScheduleMessageContainer container)
        {
            return container != null && CanSetDone(container) && !container.SigningSchedule.IsOnDemandPlan();
        }

        /// <summary>
        /// Assumes a token exists, which CanEdit ensures through CanRevoke. A token signed as Done
        /// gets a full edit message, and any other token gets a note-only edit. Both are prefilled
        /// with the token's note and the schedule's data.
        /// </summary>
        public async Task Edit(SigningScheduleMessageContainer container)
        {
            container.ShowTaskNote = true;

            SigningMessage msg;
            if (container.SigningSchedule.TaskToken.SignCode == SignCode.Done)
            {
                msg = new SigningMessageEdit
                {
                    Schedule = container.SigningSchedule,
                    Note = container.SigningSchedule.TaskToken.Note,
                    DataCollection = container.SigningSchedule.GetDataCollecion()
                };
            }
            else
            {
                msg = new SigningMessageEditNote
                {
                    Schedule = container.SigningSchedule,
                    Note = container.SigningSchedule.TaskToken.Note,
                    DataCollection = container.SigningSchedule.GetDataCollecion()
                };
            }

            container.Message = msg;

            await InitializeMessage(msg);

            if (_changeList)
            {
                // Removes the same entry and inserts it back at its old index, so observers of the
                // list see it replaced while its position stays unchanged.
                var (entry, list) = GetEntry(container);
                var i = list.IndexOf(entry);
                list.RemoveAt(i);
                list.Insert(i, entry);
            }
        }

        /// <summary>
        /// Editing needs everything revoking needs, plus update permission for the current
        /// principal, and the token must not be a postpone.
        /// </summary>
        public bool CanEdit(SigningScheduleMessageContainer container)
        {
            var permCalculator = new TaskTokenPermissionCalculator();

            return CanRevoke(container)
                   && permCalculator.GetPermission(container.SigningSchedule.TaskToken, GetPrincipal()).Contains(PermissionTaskToken.update)
                   && container.SigningSchedule.TaskToken.SignCode != SignCode.Postpone;
        }

        /// <summary>
        /// Re-adds the container with false as the second argument, as CancelMessage does, unlike
        /// the actions that attach a new signing message with true.
        /// </summary>
        public void Revoke(SigningScheduleMessageContainer container)
        {
            var msg = new SigningMessageRevoke { Schedule = container.SigningSchedule };

            container.Message = msg;

            if (_changeList)
            {
                Remove(container);
                AddContainer(container, false);
            }
        }

        /// <summary>
        /// Requires no pending message, a signed token and delete permission. A planned schedule
        /// that has been postponed can be revoked only when its postponed-to schedule exists and
        /// has no token yet.
        /// </summary>
        public bool CanRevoke(SigningScheduleMessageContainer container)
        {
            var permCalculator = new TaskTokenPermissionCalculator();

            var can = container != null
                   && container.Message == null
                   && container.SigningSchedule?.TaskToken != null
                   && container.SigningSchedule.TaskToken.SignCode != SignCode.None
                   && permCalculator.GetPermission(container.SigningSchedule.TaskToken, GetPrincipal()).Contains(PermissionTaskToken.delete);

            if (can && container.SigningSchedule.PlanedTask != null)
            {
                var s = container.SigningSchedule;
                if (s.PostponedToDate != null)
                {
                    can = s.PostponedTo != null && s.PostponedTo.TaskToken == null;
                }
            }
            return can;
        }

        /// <summary>
        /// Containers for additional messages exist only for that message, so they are removed
        /// outright. Any other container loses its message and is put back.
        /// </summary>
        public void CancelMessage(SigningScheduleMessageContainer container)
        {
            if (container.Message is SigningMessageAdditionalPlaned || container.Message is SigningMessageAdditionalTaskToken)
            {
                Remove(container);
            }
            else
            {
                container.Message = null;
                Remove(container);
                AddContainer(container, false);
            }

            container.ShowTaskNote = container.SignCode == SignCode.None;
        }

        public bool CanCancelMessage(SigningScheduleMessageContainer container)
        {
            return container?.Message != null;
        }

        /// <summary>
        /// Commit and Cancel both go through KickClose, and only commit gathers messages.
        /// </summary>
        public void Commit()
        {
            KickClose(false);
        }

        public void Cancel()
        {
            KickClose(true);
        }

        /// <summary>
        /// Cancelling does nothing here, and overrides may add behaviour. A commit runs only once
        /// per Initialize because _isKicked guards it. The messages are flattened from all
        /// containers, nulls are dropped, each one is cleaned in turn, and then the list is
        /// published.
        /// </summary>
        public virtual async Task KickClose(bool isCancel)
        {
            if (!isCancel)
            {
                if (_isKicked)
                    return;

                _isKicked = true;

                var messages = ContainersAll.SelectMany(x => x.GetDocumentationMessages() ?? Array.Empty<IDocumentationMessage>()).Where(x => x != null).ToList();

                foreach (var m in messages)
                {
                    await CleanMessage(m);
                }

                DocumentationMessages = messages;
            }
        }

        /// <summary>
        /// Acts only when no done time is set and the selected timing has a non-zero start. For
        /// example, a start of 07:30 sets DoneAt to the day at 07:30, and an existing "T" entry is
        /// replaced by "_T" holding "07:30".
        /// </summary>
        private void SetDoneAt(SigningMessageSetDone msg)
        {
            if (msg.DoneAt == null && SelectedTiming != null && SelectedTiming.SpanToStart != TimeSpan.Zero)
            {
                 msg.DoneAt = Date.Date.Add(SelectedTiming.SpanToStart);

                if (msg.DataCollection != null && msg.DataCollection.ContainsKey("T"))
                {
                    msg.DataCollection.Add("_T", msg.DoneAt.ToString("HH:mm"));
                    msg.DataCollection.Remove("T");
                }
            }
        }

        private async Task InitializeMessage(IDocumentationMessage msg)
        {
            if (msg is IDocumentationMessageWithDataCollection docMsg)
            {
                // Copies the data collection into a dictionary sorted by DataCollectionKey before
                // the initializers see it, so the message no longer shares the dictionary it was
                // given. A message without one gets an empty dictionary.
                docMsg.DataCollection = new SortedDictionary<string, string>(docMsg.DataCollection ?? new Dictionary<string, string>(), new DataCollectionKey.Comparer());
            }
            // All initializers are started together, each with the principal, the message and
            // every container, and the call completes when all have finished.
            await Task.WhenAll(_signingMessageInitializer
                .Select(x => x.Initialize(GetPrincipal(), msg, ContainersAll)));
        }

        private Task CleanMessage(IDocumentationMessage msg)
        {
            // Runs every cleaner at once on one message, as InitializeMessage does for
            // initializers.
            return Task.WhenAll(_signingMessageCleaner
                .Select(x => x.Clean(GetPrincipal(), msg, ContainersAll)));
        }

        /// <summary>
        /// The flyout is the only resource released here.
        /// </summary>
        public void Dispose()
        {
            _flyoutCurrentStandardTasks?.Dispose();
        }
    }
}
