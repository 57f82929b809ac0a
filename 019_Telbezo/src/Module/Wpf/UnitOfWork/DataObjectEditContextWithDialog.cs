/*
 * Edit context that commits like its base class and, when the commit fails, shows a modal error
 * dialog before returning.
 */
using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject.Cache;
using Telbezo.Data.Read;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Wpf.UnitOfWork;

/// <inheritdoc />
/// <summary>
///     Meldungen per Modal-Dialog
/// </summary>
public class DataObjectEditContextWithDialog : DataObjectEditContext
{
    private readonly IDialogManager _dialogManager;

    /// <inheritdoc />
    public DataObjectEditContextWithDialog(IDataObjectCache dataObjectCache, ICmdQryEngine cmdQryEngine, IDataObjectAccess dataObjectAccess, IDialogManager dialogManager) : base(dataObjectCache, cmdQryEngine, dataObjectAccess)
    {
        _dialogManager = dialogManager;
    }

    public override async Task<CommandResult> CommitAsync()
    {
        var result = await base.CommitAsync();
        // The dialog text is a fixed save-failure message, a blank line and the command's
        // ErrorMessage; the same failed result is returned once the dialog call completes, so
        // callers still see the failure.
        if (result.IsSuccess == false)
        {
            var msg = "Ihre Änderungen konnten nicht gespeichert werden!" + Environment.NewLine + Environment.NewLine + result.ErrorMessage;
            await _dialogManager.ShowMessageAsync(msg, DialogResults.Ok, "Fehler beim Speichern", DialogResult.Ok, DialogResult.Abort);
        }

        return result;
    }
}
