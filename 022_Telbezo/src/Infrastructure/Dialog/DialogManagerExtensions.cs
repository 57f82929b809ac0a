namespace Telbezo.Infrastructure.Dialog;

public static class DialogManagerExtensions
{
    /// <summary>
    /// The content as a dialog with Ok and Abbruch.
    /// </summary>
    public static Task<DialogResult> ShowDialogAsync(this IDialogManager dialogManager, object content, string title = null) =>
        dialogManager.ShowDialogAsync(content, DialogResults.OkCancel, title);

    /// <summary>
    /// A message with Ok only.
    /// </summary>
    public static Task<DialogResult> ShowMessageAsync(this IDialogManager dialogManager, string message, string title = null) =>
        dialogManager.ShowMessageAsync(message, DialogResults.Ok, title);
}
