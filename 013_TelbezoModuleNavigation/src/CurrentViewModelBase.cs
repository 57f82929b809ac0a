/*
 * Base view model over a current-display repository. It exposes the repository's Displays and a
 * HeightCode array computed from which displays are expanded. It listens weakly to the Displays
 * collection, and for each added display that raises PropertyChanged it listens to that display
 * too. As a result, both collection changes and IsExpanded changes raise HeightCode again. Closing
 * the screen detaches the collection handler and drops the repository, and Displays and HeightCode
 * rely on the repository being set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Converter;
using Telbezo.Infrastructure.Navigation;

namespace Telbezo.Module.Navigation;

public abstract class CurrentViewModelBase : ScreenTD
{
    #region Fields

    private IDisplayRepository? _currentDisplayRepository;

    #endregion

    #region Constructors

    protected CurrentViewModelBase(IDisplayRepository currentDisplayRepository)
    {
        _currentDisplayRepository = currentDisplayRepository;

        // Weak events let the repository, which the container keeps as a single instance, outlive
        // this view model without keeping it alive. The cast requires Displays to implement
        // INotifyCollectionChanged.
        WeakEventManager<INotifyCollectionChanged, NotifyCollectionChangedEventArgs>.AddHandler(
            (INotifyCollectionChanged)_currentDisplayRepository.Displays,
            nameof(INotifyCollectionChanged.CollectionChanged),
            _subscribedCurrents_CollectionChanged);
    }

    #endregion

    #region Properties

    public IEnumerable<IDisplay> Displays => _currentDisplayRepository!.Displays;

    /// <summary>
    /// GetIsSelected supplies each item's flag to the converter, and the result is rebuilt on every
    /// read.
    /// </summary>
    public bool[] HeightCode =>
        HeightCode2HeightConverter.HeightCode<object>(_currentDisplayRepository!.Displays, GetIsSelected);

    #endregion

    #region Methods

    private static bool GetIsSelected(object o)
    {
        // An item that is not an IDisplay counts as selected (true).
        var r = true;
        if (o is IDisplay display)
            r = display.IsExpanded;

        return r;
    }

    private void _subscribedCurrents_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Only Add and Remove attach or detach item handlers, but HeightCode is raised again after
        // any collection action.
        if (e.Action == NotifyCollectionChangedAction.Add)
            foreach (var x in e.NewItems!.OfType<INotifyPropertyChanged>())
                WeakEventManager<INotifyPropertyChanged, PropertyChangedEventArgs>.AddHandler(
                    x,
                    nameof(INotifyPropertyChanged.PropertyChanged),
                    item_PropertyChanged);
        else if (e.Action == NotifyCollectionChangedAction.Remove)
            foreach (var x in e.OldItems!.OfType<INotifyPropertyChanged>())
                WeakEventManager<INotifyPropertyChanged, PropertyChangedEventArgs>.RemoveHandler(
                    x,
                    nameof(INotifyPropertyChanged.PropertyChanged),
                    item_PropertyChanged);

        NotifyOfPropertyChange(() => HeightCode);
    }

    private void item_PropertyChanged(
        object? sender,
        PropertyChangedEventArgs e)
    {
        // Other property changes on a display are ignored because HeightCode depends only on
        // IsExpanded.
        if (e.PropertyName == $"{nameof(IDisplay.IsExpanded)}")
            NotifyOfPropertyChange(() => HeightCode);
    }

    protected override Task OnDeactivateAsync(
        bool close,
        CancellationToken cancellationToken)
    {
        // Handlers are removed only when the screen closes. A screen that is deactivated but still
        // open keeps reacting to changes.
        if (close)
            if (_currentDisplayRepository is not null)
            {
                WeakEventManager<INotifyCollectionChanged, NotifyCollectionChangedEventArgs>.RemoveHandler(
                    (INotifyCollectionChanged)_currentDisplayRepository.Displays,
                    nameof(INotifyCollectionChanged.CollectionChanged),
                    _subscribedCurrents_CollectionChanged);
                _currentDisplayRepository = null;
            }

        return base.OnDeactivateAsync(
            close,
            cancellationToken);
    }

    #endregion
}
