/*
 * Opens the documents viewer as a dialog. A new view model is created for each call and starts
 * loading the subject text's documents, and the method waits until the dialog closes.
 */
using System;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Infrastructure.Documents;

namespace Telbezo.Module.Care.Documents;

public class DocumentsViewerManager : IDocumentsViewer
{
    private readonly IDialogManager _dialogManager;
    private readonly Func<DocumentsViewerViewModel> _vmFactory;

    public DocumentsViewerManager(IDialogManager dialogManager, Func<DocumentsViewerViewModel> vmFactory)
    {
        _dialogManager = dialogManager;
        _vmFactory = vmFactory;
    }

    public async Task ViewFromSubjectTextId(Uid id)
    {
        var vm = _vmFactory();
        // The load is not awaited, so the dialog opens at once and the list fills in when the
        // query completes and DocumentRefs raises its change notification.
        _ = vm.LoadFromSubjectTextId(id);
        _ = await _dialogManager.ShowDialogAsync(vm);
    }
}
