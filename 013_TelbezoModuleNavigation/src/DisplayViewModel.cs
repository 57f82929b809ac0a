/*
 * View model for the main display area. It shows the main repository's displays through the
 * collection's default view and filters out any display whose Instance is an IWebBrowserDisplay.
 * At the end of each batch of display changes, the first such browser display becomes
 * WebBrowserDisplay. While a batch is running, an existing browser slot holds an EmptyXReport.
 * When the session state reaches OnLine or higher, the slot switches to the lazily created
 * LogoutViewModel. IsBusy is raised again on any property change of the repository.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Caliburn.Micro;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.Session;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Module.Navigation;

public class DisplayViewModel : Screen
{
    #region Fields

    private readonly IDisplayRepository _displayRepository;
    private readonly ICollectionView _cvs;
    private readonly ISessionController _sessionController;
    private readonly Lazy<LogoutViewModel> _logoutViewModelFactory;
    private IWebBrowserDisplay? _webBrowserDisplay;

    #endregion

    #region Constructors

    public DisplayViewModel(
        IDisplayRepository displayRepository,
        ISessionController sessionController,
        Lazy<LogoutViewModel> logoutViewModelFactory)
    {
        _displayRepository = displayRepository;
        _displayRepository.PropertyChanged += _displayRepository_PropertyChanged;
        _displayRepository.OnEndDisplaysChanges += _displayRepository_OnEndDisplaysChanges;
        _displayRepository.OnBeginDisplaysChanges += _displayRepository_OnBeginDisplaysChanges;

        // GetDefaultView returns the view shared by every binding to this collection, so the
        // filter applies to all of them.
        _cvs = CollectionViewSource.GetDefaultView(_displayRepository.Displays);
        _cvs.Filter = FilterDisplay;
        _sessionController = sessionController;
        _logoutViewModelFactory = logoutViewModelFactory;
        _sessionController.OnStateChanged += _sessionController_OnStateChanged;
    }

    #endregion

    #region Properties

    public IEnumerable Displays => _displayRepository.Displays;

    public IWebBrowserDisplay? WebBrowserDisplay
    {
        get => _webBrowserDisplay;
        set => this.SetProperty(ref _webBrowserDisplay, value, () => WebBrowserDisplay);
    }

    public bool IsBusy => _displayRepository.IsDisplayBusy || _displayRepository.IsBusy;

    #endregion

    #region Methods

    private bool FilterDisplay(object item)
    {
        // Returns true, meaning keep the item, when Instance is not a browser display. Every item
        // must be an IDisplay, or the cast throws.
        return ((IDisplay)item).Instance as IWebBrowserDisplay is null;
    }

    private void _displayRepository_OnBeginDisplaysChanges(
        object? sender,
        EventArgs e)
    {
        // Only an existing browser display is replaced, so a null slot stays null during the
        // batch.
        if (WebBrowserDisplay is not null)
            WebBrowserDisplay = new EmptyXReport();
    }

    private void _displayRepository_OnEndDisplaysChanges(
        object? sender,
        EventArgs e)
    {
        // Yields null when no browser display remains, which clears the slot.
        WebBrowserDisplay = _displayRepository.Displays
            .Cast<IDisplay>()
            .Where(x => !FilterDisplay(x))
            .Select(x => x.Instance)
            .OfType<IWebBrowserDisplay>()
            .FirstOrDefault();
    }

    private void _displayRepository_PropertyChanged(
        object? sender,
        PropertyChangedEventArgs e)
    {
        NotifyOfPropertyChange(() => IsBusy);
    }

    private void _sessionController_OnStateChanged(
        object? sender,
        EventArgs e)
    {
        // The type check stops repeated state changes from setting the slot again. The Lazy
        // creates the logout view model at most once.
        if (_sessionController.State >= SessionLevel.OnLine)
            if (WebBrowserDisplay is not LogoutViewModel)
                WebBrowserDisplay = _logoutViewModelFactory.Value;
    }

    #endregion
}
