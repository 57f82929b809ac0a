/*
 * Base for repositories that list the displays of current entities in one mediated region. On
 * construction it asks the mediator for the region's subscribed currents, adds each one as a
 * display, and then mirrors later Add and Remove notifications; Replace, Move and Reset
 * notifications are not handled. It also ties the main repository's begin and end change events to
 * StartPause and StopPause, so these calls run in step with the main repository's change batches.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.Navigation;

namespace Telbezo.Module.Navigation;

public abstract class CurrentDisplayRepositoryBase : DisplayRepositoryBase
{
    #region Fields

    private readonly ICurrentEntityMediator1 _mediator;
    private readonly IDisplayRepository _mainDisplayRepository;
    private readonly IEnumerable<ICurrent>? _subscribedCurrents;

    #endregion

    #region Constructors

    /// <summary>
    /// The constructor reads the abstract Region, so an override must not depend on state that a
    /// derived constructor sets. The shown overrides return constants.
    /// </summary>
    protected CurrentDisplayRepositoryBase(ICurrentEntityMediator1 mediator, IDisplayRepository mainDisplayRepository)
        : base(false)
    {
        _mediator = mediator;
        _mainDisplayRepository = mainDisplayRepository;
        if (_mainDisplayRepository is not null)
        {
            _mainDisplayRepository.OnBeginDisplaysChanges += DisplayRepository_BeginDisplayChanges;
            _mainDisplayRepository.OnEndDisplaysChanges += DisplayRepository_EndDisplayChanges;
        }

        if (_mediator is not null)
        {
            _subscribedCurrents = _mediator.GetSubscribedCurrents(Region);
            ((INotifyCollectionChanged)_subscribedCurrents).CollectionChanged += _subscribedCurrents_CollectionChanged;

            foreach (var x in _subscribedCurrents)
                AddDisplay(x);
        }
    }

    #endregion

    #region Properties

    public abstract MediatedCurrentRegion Region { get; }

    #endregion

    #region Methods

    private void _subscribedCurrents_CollectionChanged(
        object? sender,
        NotifyCollectionChangedEventArgs e)
    {
        // Each new or old item is passed on as is, so the display set tracks the mediator's
        // collection one item at a time.
        if (e.Action == NotifyCollectionChangedAction.Add)
            foreach (var x in e.NewItems!)
                AddDisplay(x);
        else if (e.Action == NotifyCollectionChangedAction.Remove)
            foreach (var x in e.OldItems!)
                RemoveDisplay(x);
    }

    private void DisplayRepository_EndDisplayChanges(object? sender, EventArgs e)
    {
        StopPause();
    }

    private void DisplayRepository_BeginDisplayChanges(object? sender, EventArgs e)
    {
        StartPause();
    }

    #endregion
}
