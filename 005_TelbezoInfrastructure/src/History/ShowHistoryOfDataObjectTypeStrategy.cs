/*
 * Opens a history dialog for data objects of type T, optionally limited by a start date. The
 * constructor builds one data provider and one view model, and every Show call reuses them. Show
 * first sets the provider's From date, then initializes the view model with an empty id, and only
 * then hands it to the dialog manager.
 */
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Infrastructure.History;

public class ShowHistoryOfDataObjectTypeStrategy<T> where T : IDataObject
{
    private readonly IDialogManager _dm;

    private readonly DataObjectHistoryDataProvider2<T> _dataObjectHistoryDataProvider;
    private readonly SubjectTextHistoryViewModel _vm;

    public ShowHistoryOfDataObjectTypeStrategy(IDialogManager dm, IInformationProviderFactory informationProviderFactory, ICmdQryEngine cmdQryEngine, IAuthenticationContext authenticationContext, IWebBrowserProxy webBrowserProxy)
    {
        _dm = dm;
        _dataObjectHistoryDataProvider = new DataObjectHistoryDataProvider2<T>(cmdQryEngine, informationProviderFactory);

        // The second factory returns the provider held in the field, so a From value set later in
        // Show reaches the view model through this same instance.
        var vmIocContainer = new SubjectTextHistoryViewModelIOCContainer(
            () => null, () => _dataObjectHistoryDataProvider, informationProviderFactory);
        _vm = new SubjectTextHistoryViewModel(vmIocContainer, authenticationContext, webBrowserProxy);
    }

    public async Task Show(LocalDate from = null)
    {
        // A null from is stored as is; it is set before Initialize so anything loaded during
        // initialization sees the new date.
        _dataObjectHistoryDataProvider.From = from;
        await _vm.Initialize(Uid.Empty);

        await _dm.ShowDialogAsync(_vm);
    }
}
