/*
 * Abstract base for a screen that lists subjects of one attribute, grouped under the names of
 * their branches, and exposes the chosen subject as its Current value. RefreshAsync queries the
 * subjects for the current branch into _groupedEntries. FillList or FilterSubjects then flattens
 * those groups into the displayed list, adding a header row for each named group and reselecting
 * the previous Current. Init waits for the branch view model, then refreshes again on every branch
 * change. UpdateDataInfo messages either rename matching rows in place or trigger a full refresh.
 * SelectedItem and Current are kept in step in both directions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Controls;

using Caliburn.Micro;

using Telbezo.Common;
using Telbezo.Common.Services;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.SbXxx;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure;
using Telbezo.Utils;


namespace Telbezo.Module.Administration
{
    #region CurrentSubjectViewModel

    public abstract class CurrentSubjectViewModel
        : ScreenOfCurrent<Uid>,
          IViewAware,
          ICurrentOptions<Uid>,
          Telbezo.Common.Services.IHandle<UpdateDataInfo>,
          IRefreshAsync,
          ICurrentWithIsMultiselect<Uid>
    {
        #region Basic/Refresh

        /// <summary>
        /// _items is the flattened, possibly filtered list shown to the view, with header rows
        /// mixed in. _groupedEntries keeps the unfiltered query result, so filters can be changed
        /// without querying again.
        /// </summary>
        private readonly ObservableCollection<CurrentItem> _items = [];
        /// <summary>
        /// Serialises RefreshAsync, so a branch change and an update message cannot clear and
        /// refill _items at the same time.
        /// </summary>
        private readonly AsyncLock _refreshLock = new();
        //
        private IGrouping<string, CurrentItem>[] _groupedEntries = [];
        //
        protected readonly ICmdQryEngine _qryEngine;
        private readonly IInformationProvider<string, Uid> _branchNameProvider;
        protected readonly IInformationProvider<string, Uid> _subjectNameProvider;
        private readonly IInformationProvider<long, Uid> _subjectAttributeProvider;

        protected CurrentSubjectViewModel(
            CurrentBranchViewModel currentBranch, 
            Telbezo.Common.Services.IEventAggregator? ea, 
            ICmdQryEngine qryEngine, 
            IInformationProviderFactory informationProviderFactory
        )
        {
            _qryEngine = qryEngine;

            _branchNameProvider = informationProviderFactory?.OfBranchName();
            _subjectNameProvider = informationProviderFactory?.OfName();
            _subjectAttributeProvider = informationProviderFactory?.OfSubjectAttribute();

            CurrentBranch = currentBranch;

            // Subscribing routes UpdateDataInfo messages to HandleAsync. Without an aggregator,
            // the list only updates on refresh or on branch changes.
            ea?.Subscribe(this);
        }

        #endregion
        #region Property CurrentBranch

        public CurrentBranchViewModel CurrentBranch { get; }

        #endregion
        #region Property SelectedItem

        private CurrentItem? _selectedItem;

        public CurrentItem? SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Current is also derived from the selection. Clearing the selection therefore
                // sets Current to null, and a header row sets it to Uid.Empty.
                if (!CompareHelper.Equals2(_selectedItem, value))
                {
                    _selectedItem = value;
                    OnPropertyChanged();
                    //
                    Current = _selectedItem?.SubjectId;
                }
            }
        }

        #endregion

        #region Property Names

        /// <summary>
        /// Only CurrentSubjectItem rows are included, so branch header rows, which are plain
        /// CurrentItem, are left out.
        /// </summary>
        public IEnumerable<string> Names => _items
            .OfType<CurrentSubjectItem>()
            .Select(x => x.Name1);

        #endregion
        #region Property List

        /// <summary>
        /// Each read wraps the same _items in a new read-only view. Later Clear and Add calls are
        /// still seen through it.
        /// </summary>
        public ReadOnlyObservableCollection<CurrentItem> List => new(_items);

        #endregion
        #region Property Options

        /// <summary>
        /// Header rows are excluded both by type and by the Uid.Empty check.
        /// </summary>
        public IEnumerable<Uid> Options => _items
            .OfType<CurrentSubjectItem>()
            .Select(x => x.SubjectId)
            .Where(x => x != null && x != Uid.Empty);

        #endregion
        #region Property IsMultiselect

        private bool _isMultiselect;

        public bool IsMultiselect
        {
            get => _isMultiselect;
            set
            {
                if (_isMultiselect != value)
                {
                    _isMultiselect = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion
        #region Property SelectedItems

        public IEnumerable<Uid> SelectedItems => _items
            .Where(x => x.IsSelected && x.SubjectId != Uid.Empty)
            .Select(x => x.SubjectId)
            .ToArray();  // muss/soll das Ergebnis holen und nicht nur anbieten (würde es sonst ggf. verlieren)

        public event EventHandler<System.EventArgs>? SelectedItemsChanged;

        #endregion

        #region Convenience

        /// <summary>
        /// Selects the query in GetGroupedEntries. Values other than Debitor, Manager and Employee
        /// make that method throw NotImplementedException.
        /// </summary>
        protected abstract SubjectAttribute Attribute { get; }

        #endregion

        #region Update

        public virtual string GetOptionsDescription() => string.Empty;

        public void FilterSubjects(string pattern)
        {
            // A null or empty pattern leaves the list as it is rather than showing every entry.
            if (string.IsNullOrEmpty(pattern))
            {
                return;
            }

            // The pattern is taken as a regular expression; invalid syntax is matched literally.
            Regex regEx;
            try
            {
                regEx = new(pattern, RegexOptions.IgnoreCase);
            }
            catch (ArgumentException)
            {
                regEx = new(Regex.Escape(pattern), RegexOptions.IgnoreCase);
            }
            // Matching runs against Name, so both name parts are searched, e.g. a pattern "mei"
            // matches any row whose Name contains "Mei" or "mei".
            FillList_interal(x => regEx.IsMatch(x.Name));
        }

        public virtual void FillList()
        {
            FillList_interal();
        }

        /// <summary>
        /// Rebuilds _items from _groupedEntries. Each group with at least one row that passes the
        /// filter contributes a header row (Uid.Empty plus the branch name as its name), followed
        /// by those rows. Groups with an empty branch name get no header.
        /// </summary>
        protected void FillList_interal(Func<CurrentItem, bool>? filter = null)
        {
            // Current is read before Clear, because clearing the list may drop the selection and
            // reset Current.
            var currentSubjectId = Current;
            //
            _items.Clear();
            //
            foreach (var groupedEntry in _groupedEntries)
            {
                IEnumerable<CurrentItem> items = groupedEntry.Select(x => x);

                if (filter != null)
                {
                    items = items.Where(filter);
                }

                if (items.Any() && !string.IsNullOrEmpty(groupedEntry.Key))
                {
                    _items.Add(new(Uid.Empty, groupedEntry.Key));
                }

                foreach (var selectedEntry in items)
                {
                    _items.Add(selectedEntry);
                }
            }
            //
            // versuch current wieder zu selektieren
            //
            if (currentSubjectId != null)
            {
                // If the subject is no longer in the filtered list, SelectedItem becomes null,
                // which also clears Current.
                SelectedItem = _items.FirstOrDefault(x => x.SubjectId == currentSubjectId);
            }
        }

        public async Task RefreshAsync()
        {
            using (await _refreshLock.LockAsync())
            {
                // The whole grouped result is fetched first and only then copied into the list, so
                // the view never sees a half-built list.
                _groupedEntries = (await GetGroupedEntries()).ToArray();
                //
                FillList();
                // Names is only announced here, so it is not re-announced after a filter.
                OnPropertyChanged(nameof(Names));
            }
        }

        protected virtual async Task<IEnumerable<IGrouping<string, CurrentItem>>> GetGroupedEntries()
        {
            // Maps each branch id to the items listed under it. A subject belonging to two
            // branches gets two separate CurrentSubjectItem instances, one per group.
            Dictionary<Uid, List<CurrentSubjectItem>> gen = [];
            //
            var query = Attribute switch
            {
                SubjectAttribute.Debitor => new FindSubjectsOfSbxxxAtLevel(CurrentBranch.Current ?? Uid.Empty, SBEntryLevel.Level1, Attribute),
                SubjectAttribute.Manager => new FindSubjectsOfSbxxxAtLevel(
                    CurrentBranch.Current ?? Uid.Empty,
                    CurrentBranch.Current != null && CurrentBranch.Current.ToGuidEx2().GetSub1() > 90 ? SBEntryLevel.Level1 : SBEntryLevel.Level3,
                    Attribute
                ),
                // Staff by team, as the note editor finds a branch's employees.
                SubjectAttribute.Employee => new FindSubjectsOfSbxxxAtLevel(CurrentBranch.Current ?? Uid.Empty, SBEntryLevel.Fach, Attribute),
                _ => throw new NotImplementedException($"GetAsync of {Attribute}")
            };
            // The query depends on CurrentBranch.Current at the time of the call. A null branch is
            // sent as Uid.Empty.
            var result = await _qryEngine.QueryAsync(query);

            foreach (var entry in query.UnpackMany(result))
            {
                var branchIds = entry.BranchIds.ToList();

                // Subjects without a branch are collected under Uid.Empty, so they still appear in
                // a group of their own.
                if (branchIds.Count == 0)
                {
                    branchIds.Add(Uid.Empty);
                }

                foreach (var branchId in branchIds)
                {
                    if (!gen.TryGetValue(branchId, out var children))
                    {
                        children = [];
                        gen.Add(branchId, children);
                    }

                    CurrentSubjectItem entry2 = new(entry.Id, entry.Name);
                    children.Add(entry2);
                }
            }
            //
            await _branchNameProvider.Catch(gen.Select(x => x.Key).Distinct());
            //
            return gen
            .Select(x => new Grouping<string, CurrentItem>(_branchNameProvider.GetSync(x.Key), x.Value))
            .ToArray()
            //
            .OrderBy(x => x.Key)
            //
            .Select(x =>
            {
                // Groups are ordered by branch name, and items inside each group by Name. Two
                // branch ids that resolve to the same name stay separate groups with equal keys.
                var key = x.Key;
                List<CurrentItem> items = [];
                items.AddRange(x.OrderBy(xx => xx.Name));
                return new Grouping<string, CurrentItem>(key, items.AsReadOnly());
            })
            .ToArray();
        }

        protected virtual async Task Init()
        {
            // Waiting for the branch view model first means the first query uses a settled branch
            // id.
            await CurrentBranch.GetInitializeTask();

            CurrentBranch.CurrentChanged3 += CurrentBranch_CurrentChanged2;
            //
            await RefreshAsync();
        }

        private void CurrentBranch_CurrentChanged2(object? sender, CurrentChanged2EventArgs<Uid> e)
        {
            // Each branch change reloads the list for the new branch.
            RefreshAsync();
        }

        #endregion
        #region IHandle<UpdateDataInfo>

        protected virtual async Task Refresh(Uid subjectId, CurrentItem[] entries)
        {
            // The short delay comes before the name is fetched again from the provider.
            await Task.Delay(200);
            //
            var subjectName = await _subjectNameProvider.GetAsync(subjectId);

            // An empty result keeps the starred placeholder name set by HandleAsync.
            if (!string.IsNullOrEmpty(subjectName))
            {
                foreach (var entry in entries)
                {
                    entry.Name = subjectName;
                }
            }
        }

        protected override void RaiseCurrentChanged()
        {
            base.RaiseCurrentChanged();

            // Keeps the highlighted row in step when Current is set from outside, e.g. by another
            // screen.
            SelectCurrentItem();
        }

        private void SelectCurrentItem()
        {
            if (Current != null)
            {
                // The check against the selected id avoids a pointless setter call when the
                // selection already matches.
                if (SelectedItem == null || SelectedItem.SubjectId != Current)
                {
                    SelectedItem = List.OfType<CurrentSubjectItem>().FirstOrDefault(x => x.SubjectId == Current);  // aber nicht von SubjectId.Empty
                }
            }
            else
            {
                SelectedItem = null;
            }
        }

        public void SelectionChanged(SelectionChangedEventArgs args)
        {
            // The list control reports multiselection changes here. The args are not read, because
            // SelectedItems is recomputed from the rows' IsSelected flags.
            OnPropertyChanged(nameof(SelectedItems));

            SelectedItemsChanged?.Invoke(this, new System.EventArgs());
        }

        public async Task HandleAsync(UpdateDataInfo message)
        {
            if (message.DoInfo.Equals(Telbezo.Data.Adm.Name.DoInfo))
            {
                var subjectId = message.SubjectId!;
                // Rows are looked up in _groupedEntries, not in _items. Since FillList adds the
                // same instances, rows hidden by a filter are renamed as well, and visible rows
                // update through their own notifications.
                var entries = _groupedEntries
                    .SelectMany(x => x)
                    .Where(x => x.SubjectId == subjectId)
                    .ToArray();

                foreach (var entry in entries)
                {
                    if (entry is CurrentSubjectItem item)
                    {
                        // The stars mark the row as changing until Refresh replaces the name, e.g.
                        // "Meier, Hans" may show as "*Meier *Hans" if the pattern splits it that
                        // way.
                        entry.Name = $"*{item.Name1} *{item.Name2}";
                    }
                    else
                    {
                        entry.Name = $"*{entry.Name}*";
                    }
                }

                await Refresh(subjectId, entries);

                return;
            }

            // A branch attribute change may add a subject to this list or remove it, so the whole
            // list is queried again, but only when the subject's attribute concerns this screen's
            // Attribute.
            if (message.DoInfo.Equals(Telbezo.Data.Org.BranchAttribute.DoInfo))
            {
                var subjectId = message.SubjectId!;
                //
                var attribute = (SubjectAttribute) await _subjectAttributeProvider.GetAsync(subjectId);

                if (Attribute.Contains(attribute))
                {
                    await RefreshAsync();
                }
            }
        }

        #endregion
        #region Implementierung IViewAware

        /// <summary>
        /// IViewAware is forwarded to a separate Caliburn.Micro ViewAware instance, since the base
        /// class does not supply it here.
        /// </summary>
        private IViewAware _viewAware = new ViewAware();

        event System.EventHandler<ViewAttachedEventArgs> IViewAware.ViewAttached
        {
            add => _viewAware.ViewAttached += value;
            remove => _viewAware.ViewAttached -= value;
        }

        void IViewAware.AttachView(object view, object context) => _viewAware.AttachView(view, context);

        object IViewAware.GetView(object context) => _viewAware.GetView(context);

        #endregion        
    }

    #endregion
}
