/*
 * Shows the change history of one subject text in a dialog. The constructor builds the provider
 * and view model once, so each Show call reuses them. Show initializes the view model with an
 * empty string, then sets the requested id, then displays it.
 */
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Infrastructure.History;

public class ShowHistoryOfSubjectTextStrategy<T> where T : IDataObject
{
    private readonly IDialogManager _dm;

    private readonly SubjectTextHistoryViewModel _vm;

    public ShowHistoryOfSubjectTextStrategy(IDialogManager dm, IInformationProviderFactory informationProviderFactory, IAuthenticationContext authenticationContext, ICmdQryEngine cmdQryEngine, IWebBrowserProxy webBrowserProxy)
    {
        _dm = dm;

        var dataObjectHistoryDataProvider = new DataObjectHistoryDataProvider<T>(cmdQryEngine, informationProviderFactory);

        var vmIocContainer = new SubjectTextHistoryViewModelIOCContainer(
            () => null, () => dataObjectHistoryDataProvider, informationProviderFactory);
        _vm = new SubjectTextHistoryViewModel(vmIocContainer, authenticationContext, webBrowserProxy);
    }

    public async Task Show(Uid subjectTextId)
    {
        // Initialize runs before SetCurrentId so that the id is applied to an already initialized
        // view model.
        await _vm.Initialize("");
        await _vm.SetCurrentId(subjectTextId);

        await _dm.ShowDialogAsync(_vm);
    }
}
