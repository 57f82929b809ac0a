/*
 * Drives a client list screen on top of CurrentSubjectViewModel with three tabs. Tab 0 is the base
 * listing, which can be narrowed by a standard-task keyword. Tab 1 lists clients from the
 * signed-in user's recent tours, grouped by day. Tab 2 lists clients carrying the selected label.
 * Settings restore the tab index, label date and label type before the label events are subscribed
 * and before base.Init runs. Every grouped result gets badge texts: all distinct subject ids are
 * passed to Catch once, then each item is read with GetAsync. Tab, label and keyword changes start
 * refreshes without awaiting them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Telbezo.Common;
using Telbezo.Data.Settings;
using Telbezo.Common.Services;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Data.Cqrs.Labels;
using Telbezo.Data.Cqrs.Standards;
using Telbezo.Data.Cqrs.Statistics;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.InformationProvider;
using Telbezo.Module.Administration.Settings;

namespace Telbezo.Module.Administration
{
    public class CurrentClientViewModel
        : CurrentSubjectViewModel
    {
        /// <summary>
        /// The digits are part of the key text; GetMyClients compares against these exact strings
        /// when removing duplicates.
        /// </summary>
        const string GroupToday = "1. heute";
        const string GroupYesterday = "2. gestern";
        const string GroupTomorrow = "3. morgen";
        const string GroupOther = "4. sonst";

        private readonly ISystemClock _systemClock;
        private readonly DbSettingsProvider _settingsProvider;
        private readonly IAuthenticationContext _authenticationContext;
        private readonly IInformationProvider<string, Uid> _subjectBadgeProvider;
        private readonly CurrentClientLabelViewModel _currentClientLabel;
        private int _selectedTabIndex;
        private int _selectedNameTabIndex;

        public CurrentClientViewModel(
            CurrentBranchViewModel currentBranch, 
            CurrentClientLabelViewModel currentClientLabel,
            IEventAggregator ea, 
            ICmdQryEngine qryEngine,
            IInformationProviderFactory informationProviderFactory,
            DbSettingsProvider settingsProvider,
            IAuthenticationContext authenticationContext, 
            ISystemClock systemClock)
            : base(currentBranch, ea, qryEngine, informationProviderFactory)
        {
            DisplayName = "Klienten";
            ShowMyClients = true;

            _systemClock = systemClock;
            _settingsProvider = settingsProvider;
            _authenticationContext = authenticationContext;
            _subjectBadgeProvider = informationProviderFactory.OfBadge();
            _currentClientLabel = currentClientLabel;

            // Init is started with a discard, so the constructor returns before settings are
            // loaded and its exceptions are not observed here.
            _ = Init();
        }

        protected override async Task Init()
        {
            // Settings are applied before the handlers below are attached, so setting From and
            // LabelType on the label view model here starts no RefreshAsync through them.
            await LoadSettings();

            _currentClientLabel.CurrentChanged3 += CurrentClientLabel_CurrentChanged3;
            _currentClientLabel.PropertyChanged += _currentClientLabel_PropertyChanged;

            await base.Init();
        }

        public CurrentClientLabelViewModel CurrentClientLabelViewModel => _currentClientLabel;

        public string DisplayName { get; }
        public bool ShowMyClients { get; }

        public int SelectedTabIndex
        {
            get
            {
                return _selectedTabIndex;
            }
            set
            {
                // An equal value does nothing; otherwise RefreshAsync and SaveSettings both start
                // unawaited, so the setter returns before reloading or saving finishes.
                if (_selectedTabIndex != value)
                {
                    _selectedTabIndex = value;
                    OnPropertyChanged(nameof(SelectedTabIndex));
                    RefreshAsync();
                    SaveSettings();
                }
            }
        }

        public int SelectedNameTabIndex
        {
            get
            {
                return _selectedNameTabIndex;
            }
            set
            {
                // LoadSettings and SaveSettings do not touch this index, so it starts at 0 for
                // every new instance.
                if (_selectedNameTabIndex != value)
                {
                    _selectedNameTabIndex = value;
                    OnPropertyChanged(nameof(SelectedNameTabIndex));
                    RefreshAsync();
                    SaveSettings();
                }
            }
        }

        /// <summary>
        /// True means label type 4 and false means 3; the setter rewrites LabelType on the label
        /// view model, which rebuilds its provider and clears its Current, and unlike the tab
        /// setters it does not call SaveSettings.
        /// </summary>
        public bool IsLabelTypeSubject
        {
            get
            {
                return CurrentClientLabelViewModel.LabelType == 4;
            }
            set
            {
                if (IsLabelTypeSubject != value)
                {
                    CurrentClientLabelViewModel.LabelType = value 
                        ? 4 
                        : 3;
                    OnPropertyChanged(nameof(IsLabelTypeSubject));
                    OnPropertyChanged(nameof(IsLabelTypeSubjectText));
                    RefreshAsync();
                }
            }
        }

        /// <summary>
        /// The inverse of IsLabelTypeSubject, so a second bound control can select type 3; both
        /// notifications are raised by the IsLabelTypeSubject setter.
        /// </summary>
        public bool IsLabelTypeSubjectText
        {
            get
            {
                return !IsLabelTypeSubject;
            }
            set
            {
                IsLabelTypeSubject = !value;
            }
        }

        protected override SubjectAttribute Attribute => SubjectAttribute.Client;

        protected override async Task<IEnumerable<IGrouping<string, CurrentItem>>> GetGroupedEntries()
        {
            List<IGrouping<string, CurrentItem>> result;

            // Tab 1 selects my clients and tab 2 selects labelled clients; any other index,
            // including 0, falls back to the base grouping.
            switch (SelectedTabIndex)
            {
                case 1:
                    result = await GetMyClients();
                    break;
                case 2:
                    result = await GetClientsWithLabel();
                    break;
                default:
                    result = (await base.GetGroupedEntries()).ToList();
                    break;
            }

            var subjectIds = result.SelectMany(x => x.Select(xx => xx.SubjectId)).Distinct();
            await _subjectBadgeProvider.Catch(subjectIds);

            foreach (var group in result)
            {
                // Cast throws for an entry that is not a CurrentSubjectItem; GetMyClients and
                // GetClientsWithLabel only build CurrentSubjectItem entries.
                foreach (var item in group.Cast<CurrentSubjectItem>())
                {
                    var v = await _subjectBadgeProvider.GetAsync(item.SubjectId);
                    item.BadgeText = v;
                }
            }

            return result;
        }

        private async Task<List<IGrouping<string, CurrentItem>>> GetClientsWithLabel()
        {
            // With no label selected, no query runs and the screen shows no groups.
            if (string.IsNullOrEmpty(CurrentClientLabelViewModel.Current))
            {
                return new List<IGrouping<string, CurrentItem>>();
            }

            var query = new FindEntriesQuery(
                IsLabelTypeSubject ? 4 : 3, 
                CurrentClientLabelViewModel.Current, 
                CurrentBranch.Current,
                999);

            // Only type 3 queries carry a start date, taken from the label view model's DateTime
            // and converted to a local date.
            if (query.LabelType == 3)
            {
                query.From = CurrentClientLabelViewModel.From.ToLocalDateEx();
            }

            var result = await _qryEngine.QueryEx(query);

            // The single group's header joins the second element of each tuple parsed from the
            // label string, with ", " between them.
            var display = string.Join(", ", LabelHelper.GetTuples(CurrentClientLabelViewModel.Current).Select(x => x.Item2));

            return new List<IGrouping<string, CurrentItem>>
            {
                new Grouping<string, CurrentItem>(display, result.Select(x => new CurrentSubjectItem(x.Id, x.Value)))
            }; 
        }

        private async Task<List<IGrouping<string, CurrentItem>>> GetMyClients()
        {
            var principal = await _authenticationContext.GetPrincipal();

            // Without a principal or identity there is no subject id to query, so an empty list is
            // returned.
            if (principal?.Identity == null)
            {
                return new List<IGrouping<string, CurrentItem>>();
            }

            List<IGrouping<string, CurrentItem>> list = null;

            // The window runs from 14 days before today to tomorrow; if today is the 20th, From is
            // the 6th and To the 21st.
            var query = new GetSubjectToursQuery
            {
                Type = SubjectTourType.Any,
                From = _systemClock.LdToday().AddDays(-14),
                To = _systemClock.LdToday().AddDays(1)
            };

            query.SubjectIds.Add(principal.GetSubjectId());
            
            var myClients = await _qryEngine.QueryEx(query);

            // All engaged subject ids go to one Catch call before the projection below reads each
            // name with GetSync.
            await _subjectNameProvider.Catch(myClients.SelectMany(x => x.EngagedAtSubjectIds).Distinct());

            // OrderByDate ranks today 0, tomorrow 2, yesterday 3 and all other dates 4, with
            // PastClient tours first within a rank. GroupBy keeps the order in which keys first
            // appear, so the groups come out as heute, morgen, gestern, sonst. Within each group a
            // subject id is listed once even if several tours name it.
            list = myClients
                // Order by first Today/Tomorrow in else group
                .OrderBy(x => OrderByDate(x.Date))
                .ThenBy(x => x.Type == SubjectTourType.PastClient ? 0 : 1)
                .SelectMany(x => x.EngagedAtSubjectIds.Select(xx => new { Group = GroupByDate(x.Date), x.Date, SubjectId = xx }))
                .GroupBy(x => x.Group)
                .Select(x => new { Key = x.Key, SubjectIds = x.Select(xx => xx.SubjectId).Distinct().ToList() })
                .ToArray()
                .Select(x => new Grouping<string, CurrentItem>(x.Key,
                    x.SubjectIds.Select(xx => new CurrentSubjectItem(xx, _subjectNameProvider.GetSync(xx))).ToArray()))
                .ToList<IGrouping<string, CurrentItem>>();

            // Remove Today/Tomorrow


            var todayOrTomorrow = list
                .Where(x => x.Key == GroupToday || x.Key == GroupTomorrow)
                .SelectMany(x => x)
                .Select(x => x.SubjectId)
                .Distinct()
                .ToArray();

            // The cast gives access to Remove, which the IGrouping interface does not offer.
            var other = (Grouping<string, CurrentItem>)list
                .FirstOrDefault(x => x.Key == GroupOther);

            if (other != null)
            {
                // The matches are copied with ToArray first, so removing from other does not
                // change the sequence being enumerated; a subject with tours today and five days
                // ago stays only under heute.
                foreach (var item in other.Where(x => todayOrTomorrow.Contains(x.SubjectId)).ToArray())
                {
                    other.Remove(item);
                }

                // An emptied "sonst" group is dropped; the yesterday group is never trimmed this
                // way.
                if (!other.Any())
                {
                    list.Remove(other);
                }
            }

            return list;
        }

        /// <summary>
        /// Dates match exactly; anything in the query window older than yesterday falls into
        /// GroupOther.
        /// </summary>
        private string GroupByDate(LocalDate date)
        {
            var today = _systemClock.LdToday();

            if (date == today)
            {
                return GroupToday;
            }

            if (date == today.AddDays(1))
            {
                return GroupTomorrow;
            }

            if (date == today.AddDays(-1))
            {
                return GroupYesterday;
            }

            return GroupOther;
        }

        /// <summary>
        /// No date maps to 1; tomorrow ranks 2, ahead of yesterday at 3.
        /// </summary>
        private int OrderByDate(LocalDate date)
        {
            var today = _systemClock.LdToday();

            if (date == today)
            {
                return 0;
            }

            if (date == today.AddDays(1))
            {
                return 2;
            }

            if (date == today.AddDays(-1))
            {
                return 3;
            }

            return 4;
        }

        private async Task LoadSettings()
        {
            if (_settingsProvider == null)
            {
                return;
            }

            var settings = await _settingsProvider.GetSettings<CurrentClientViewModelSettings>(nameof(CurrentClientViewModelSettings));
            if (settings != null)
            {
                // The field is written directly rather than through SelectedTabIndex, so loading
                // starts neither a refresh nor a save.
                _selectedTabIndex = settings.SelectedTabIndex;

                if (settings.From != null)
                {
                    _currentClientLabel.From = settings.From.ToDateTime();
                }

                // A stored 0 is treated as unset and leaves the label view model's default type of
                // 4.
                if (settings.LabelType != default)
                {
                    _currentClientLabel.LabelType = settings.LabelType;
                }

                OnPropertyChanged(nameof(IsLabelTypeSubject));
                OnPropertyChanged(nameof(IsLabelTypeSubjectText));
                OnPropertyChanged(nameof(SelectedTabIndex));
            }
        }

        private async Task SaveSettings()
        {
            if (_settingsProvider == null)
            {
                return;
            }

            // Reads what is stored and overwrites three fields, or starts from new settings when
            // nothing is stored. The whole object is then written back.
            var settings = await _settingsProvider.GetSettings<CurrentClientViewModelSettings>(nameof(CurrentClientViewModelSettings)) 
                ?? new CurrentClientViewModelSettings();

            settings.SelectedTabIndex = SelectedTabIndex;
            settings.From = _currentClientLabel.From.ToLocalDateEx();
            settings.LabelType = _currentClientLabel.LabelType;

            await _settingsProvider.SetSettings(nameof(CurrentClientViewModelSettings), settings);
        }


        protected override async Task Refresh(Uid subjectId, CurrentItem[] entries)
        {
            await base.Refresh(subjectId, entries);

            // A null subjectId updates badges on every subject item in List; otherwise only items
            // for that subject are updated.
            foreach (var item in List.OfType<CurrentSubjectItem>().Where(x => subjectId == null || subjectId == x.SubjectId))
            {
                var v = await _subjectBadgeProvider.GetAsync(item.SubjectId);
                item.BadgeText = v;
            }
        }

        private string _taskKeyword;
        private string[] _tasks;

        public void SetTaskKeyword(string keyword)
        {
            TaskKeyword = keyword;
        }

        public string TaskKeyword
        {
            get { return _taskKeyword; }
            set
            {
                if (_taskKeyword != value)
                {
                    _taskKeyword = value;
                    OnPropertyChanged(nameof(TaskKeyword));
                    // Filtering starts unawaited each time the keyword changes; it also runs when
                    // the keyword becomes empty, which refills the list with no predicate.
                    _ = FilterPlanTasksKeyword();
                }
            }
        }

        public string[] Tasks
        {
            get { return _tasks; }
            set
            {
                _tasks = value;
                OnPropertyChanged(nameof(Tasks));
            }
        }

        public override void FillList()
        {
            // The keyword filter applies only on tab 0 with name tab 1; every other combination
            // fills the list with no predicate.
            if (SelectedTabIndex == 0 && SelectedNameTabIndex == 1)
            {
                _ = FilterPlanTasksKeyword();
            }
            else
            {
                FillList_interal(null);
            }
        }

        public override string GetOptionsDescription()
        {
            switch (SelectedTabIndex)
            {
                case 0:
                    // Tab 0 gets a description only while name tab 1 is active and a keyword is
                    // set; otherwise it falls through to an empty string.
                    if (SelectedNameTabIndex == 1 && !string.IsNullOrEmpty(TaskKeyword))
                    {
                        return "Maßnahme: " + TaskKeyword;
                    }

                    break;
                case 1:
                    return "Meine Klienten";
                case 2:
                    // Lists the values of category "Label" parsed from the selected label string.
                    return "mit Label: " + string.Join(", ", LabelHelper.GetLabelValuesOfCategory(_currentClientLabel.Current, "Label"));
            }

            return string.Empty;
        }

        public async Task FilterPlanTasksKeyword()
        {
            // The dispatcher is captured before the first await, so the two Invoke calls below run
            // on the calling thread's dispatcher.
            var uiDispatcher = Dispatcher.CurrentDispatcher;

            if (string.IsNullOrEmpty(TaskKeyword))
            {
                FillList_interal(null);
                return;
            }

            var query0 = new FindStandardTasksForKeywordQuery();
            query0.Keywords.Add(TaskKeyword);
            var idWithTexts = await _qryEngine.QueryEx(query0);

            // Tasks is set to the texts of the standard tasks that matched the keyword, before the
            // statistics query runs.
            uiDispatcher.Invoke(() => Tasks = idWithTexts.Select(x => x.Value).ToArray());

            // The range covers only today; the standard ids found for the keyword are added below
            // as the filter.
            var query = new StandardTasksStatistics2Query
            {
                From = LocalDate.Today,
                To = LocalDate.Today.DayEndDate(),
                RefType = 10002
            };

            query.StandardIds.AddRange(idWithTexts.Select(x => x.Id));

            var result = await _qryEngine.QueryEx(query);
            // Statistics rows become a distinct set of subject ids; rows for subjects A, A and B
            // keep only list entries for A and B.
            var subjectIds = result.Select(x => x.SubjectId).Distinct().ToArray();

            uiDispatcher.Invoke(() => FillList_interal(i => subjectIds.Contains(i.SubjectId)));
        }

        private void CurrentClientLabel_CurrentChanged3(object sender, Infrastructure.CurrentChanged2EventArgs<string> e)
        {
            RefreshAsync();
        }

        private void _currentClientLabel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only From changes start a refresh here; other properties of the label view model,
            // such as CloudItemsProvider, are ignored.
            if (e.PropertyName == nameof(CurrentClientLabelViewModel.From))
            {
                RefreshAsync();
            }
        }
    }
}
