/*
 * Shared base for screens that list label entries of one type, filtered by the selected labels and
 * capped by a page size. Changing SelectedLabels or Take re-runs the query, which first clears
 * List and then fills it sorted by value. Setting List recomputes MoreAvailable. Gestures and
 * action commands both act on the current item from ScreenOfCurrent, and the command added most
 * recently is the active one.
 */
using Caliburn.Micro;
using Telbezo.Infrastructure.Controls;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Threading.Tasks;
using System;
using Telbezo.Infrastructure;
using System.Linq;
using Telbezo.Common.UI;
using Telbezo.Data.Cqrs.Labels;
using Telbezo.Data.Cqrs;
using Telbezo.Data;
using System.Collections.Generic;

namespace Telbezo.Module.Care
{
public abstract class CurrentStandardViewModelBase : ScreenOfCurrent<Uid>,
    IHaveInputGestures<Uid>, IAcceptActionCommand<Uid>
    {
    private readonly CloudItemsProviderForTags _cloudItemsProvider;
    protected readonly ICmdQryEngine _qryEngine;
    private readonly int _labelType;
    private IEnumerable _list;
    private string _selectedLabels;
    /// <summary>
    /// Page size. Null means no cap, which the query turns into 999. It starts at 40, so the first
    /// load fetches at most 40 entries.
    /// </summary>
    private int? _take = 40;
    private bool _more;

    protected CurrentStandardViewModelBase(ICmdQryEngine qryEngine, int labelType )
        {
        _cloudItemsProvider = new CloudItemsProviderForTags(labelType, qryEngine);
        _qryEngine = qryEngine;
        _labelType = labelType;
        // Started without awaiting, so the constructor returns while List is still null.
        FilterStandards();
        }

    public ICloudItemsProvider CloudItemsProvider => _cloudItemsProvider;

    public IEnumerable List
        {
        get { return _list; }
        set
            {
            _list = value;
            OnPropertyChanged("List");
            // A full page means more rows may exist: with Take 40 and 40 results MoreAvailable
            // becomes true, with 23 it becomes false. When Take is null the comparison is always
            // false.
            MoreAvailable = _list == null ? false: _list.Cast<Object>().Count() == Take;
            }
        }

    public string SelectedLabels
        {
        get { return _selectedLabels; }
        set
            {
            if(_selectedLabels!=value)
                {
                _selectedLabels = value;
                OnPropertyChanged("SelectedLabels");
                FilterStandards();
                }
            }
        }
    public int? Take
        {
        get { return _take; }
        set
            {
            if(_take!=value)
                {
                _take = value;
                OnPropertyChanged("Take");
                FilterStandards();
                }
            }
        }
    public Boolean MoreAvailable
        {
        get { return _more; }
        private set
            {
            if(_more!=value)
                {
                _more = value;
                OnPropertyChanged("MoreAvailable");
                }
            }
        }

    public void OnDblClick()
        {
        RaiseGesture(GestureType.DoubleClick);
        }

    public void SeeMore ()
        {
        // Lifting the cap re-runs FilterStandards through the Take setter, so up to 999 entries
        // are requested and MoreAvailable turns false.
        Take = null;
        }
        
    private async Task FilterStandards()
        {
        // Clearing first empties the view and resets MoreAvailable to false while the query is
        // running.
        List=null;
        var take = Take ?? 999;
        var query = new FindEntriesQuery(_labelType, SelectedLabels, null,take);
        var l = await _qryEngine.QueryEx(query);
        List= l.OrderBy(x=>x.Value)
            .ToList();
        }

    #region IHaveGestures implementaton

    public event EventHandler<GestureInfo<Uid>> OnGesture;
    private void RaiseGesture(GestureType type)
        {
        // A gesture is dropped when no handler is attached or no item is current.
        if (OnGesture != null && Current != null)
            OnGesture.Invoke(this, new GestureInfo<Uid>(type, Current));
        }

    #endregion

    #region IHaveActionCommand implementation
    private Dictionary<Guid, IActionCommand<Uid>> _commands;
    public IActionCommand<Uid> Command
        {
        get
            {
            // Relies on enumeration following insertion order, so the last value is the command
            // set most recently. Null until SetCommand is first called.
            return _commands?.Select(x => x.Value)
                .LastOrDefault();
            }
        }

    public void SetCommand(Guid id, ActionCommandBase<Uid> command)
        {
        if(_commands==null)
            {
            _commands = new Dictionary<Guid, IActionCommand<Uid>>();
            }
        // Add throws on a duplicate id, so an id can be set again only after UnSetCommand removes
        // it.
        _commands.Add(id,command);
        this.OnPropertyChanged("Command");
        }

    public void UnSetCommand(Guid id)
        {
        if (_commands != null && _commands.ContainsKey(id))
            {
            _commands.Remove(id);
            // Rebuild so later entries do not reuse the freed slot and enumeration keeps insertion order.
            _commands = _commands.ToDictionary(x => x.Key, x => x.Value);
            this.OnPropertyChanged("Command");
            }
        }

    public void Execute()
        {
        // Does nothing when no command is set or no item is current.
        if (Command != null && Current != null)
            Command.Execute(Current);
        }
    #endregion
    }
}
