/*
 * Lets the user pick a physical person at main-entry level within the current branch by typing a
 * name, and keeps that name and Current in step in both directions. Search queries the branch,
 * keeps the matches in a sorted name-to-Uid map and returns their names. Setting SelectedName
 * looks its Uid up in that map and assigns it to Current. When Current changes from elsewhere, the
 * name comes from the map or, failing that, from a name provider. Two flags stop each direction
 * from feeding back into the other.
 */
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.SbXxx;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Telbezo.Module.Administration
{
    public class CurrentClient2ViewModel : ScreenOfCurrent<Uid>
    {
        private readonly ICmdQryEngine _qryEngine;
        /// <summary>
        /// Maps each displayed name to its subject id. The sorted keys make search results come out
        /// alphabetically.
        /// </summary>
        private readonly SortedDictionary<string, Uid> _list;
        private readonly IInformationProvider<string, Uid> _subjectNameProvider;
        private string _selectedName;
        /// <summary>
        /// Set while SetCurrent assigns Current, so RaiseCurrentChanged does not overwrite the
        /// typed name.
        /// </summary>
        private bool _meSetsCurrent;
        /// <summary>
        /// Set while a name is assigned from Current, so SetCurrent does not push it back.
        /// </summary>
        private bool _meSetsName;

        public CurrentClient2ViewModel(
            ICmdQryEngine qryEngine,
            CurrentBranchViewModel currentBranch,
            IInformationProviderFactory informationProviderFactory)
        {
            _qryEngine = qryEngine;
            _list = new SortedDictionary<string, Uid>();
            _subjectNameProvider = informationProviderFactory?.OfName();

            CurrentBranch = currentBranch;
            Names = new ObservableCollection<object>();
        }

        public CurrentBranchViewModel CurrentBranch { get; }

        public ObservableCollection<object> Names { get; }

        public string SelectedName
        {
            get
            {
                if(!string.IsNullOrEmpty(_selectedName))
                    return _selectedName;

                // The getter never returns null or empty. With nothing selected, SetCurrent looks
                // up this placeholder, finds no key and sets Current to default.
                return "Geben Sie den Namen ein";
            }

            set
            {
                if(_selectedName != value)
                {
                    _selectedName = value;

                    OnPropertyChanged(nameof(SelectedName));
                    // Runs after the change notification, so Current follows the new name.
                    SetCurrent();
                }
            }
        }

        public Func<string, Task<IEnumerable<object>>> SearchStrategy
        {
            get
            {
                return Search;
            }
        }

        public async Task<IEnumerable<object>> Search(string text)
        {
            IEnumerable<string> r = null;
            text = text?.Trim().ToLower();

            // Null or blank text returns null rather than an empty sequence.
            if(!string.IsNullOrEmpty(text))
            {
                var query = new FindSubjectsOfSbxxxAtLevel(CurrentBranch.Current ?? Uid.Empty, SBEntryLevel.MainEntry, SubjectAttribute.PhysicalPerson);
                var rows = await _qryEngine.QueryEx(query);

                _list.RemoveAll(null);
                foreach(var row in rows)
                {
                    var name = row.Name;
                    if(name.Contains(text, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Keeps keys unique: two rows named "X" become "X" and "X*".
                        while (_list.ContainsKey(name))
                            name += '*';

                        _list.Add(name, row.Id);
                    }
                }

                // The result is lazy, so it reads _list when enumerated, not now.
                r = _list.Select(x => x.Key);
            }

            return r;
        }

        private void SetCurrent()
        {
            if(!_meSetsName)
            {
                var uid = default(Uid);

                if(! string.IsNullOrEmpty(SelectedName) && _list.ContainsKey(SelectedName))
                    uid = _list[SelectedName];

                _meSetsCurrent = true;
                Current = uid;
                _meSetsCurrent = false;
            }
        }

        protected override void RaiseCurrentChanged()
        {
            //
            // Resolve the name for the Current.
            //
            base.RaiseCurrentChanged();

            if(!_meSetsCurrent)
            {
                Names?.Clear();

                if(Current == null)
                {
                    _meSetsName = true;
                    SelectedName = null;
                    _meSetsName = false;
                }
                else
                {
                    var currentValue = Current;
                    // Reverse lookup that takes the first key in sorted order whose id equals
                    // Current.
                    var name = _list.Where(x => x.Value == currentValue).Select(x => x.Key).FirstOrDefault();

                    _meSetsName = true;
                    SelectedName = name;
                    _meSetsName = false;

                    if(string.IsNullOrEmpty(name))
                    {
                        // The continuation runs on the captured synchronization context, so it
                        // updates _list and SelectedName there. A faulted or empty result leaves
                        // the name null. Adding the name to the map lets SetCurrent resolve it
                        // later.
                        _subjectNameProvider.GetAsync(currentValue).ContinueWith(x =>
                        {
                            if(!x.IsFaulted && !string.IsNullOrEmpty(x.Result))
                            {
                                _meSetsName = true;
                                if(! _list.ContainsKey(x.Result))
                                    _list.Add(x.Result, currentValue);
                                SelectedName = x.Result;
                                _meSetsName = false;
                            }
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                }
            }
        }
    }
}
