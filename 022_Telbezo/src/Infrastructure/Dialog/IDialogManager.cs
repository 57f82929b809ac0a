using System.Collections.Generic;
using System.Threading.Tasks;

namespace Telbezo.Infrastructure.Dialog
{
    public interface IDialogManager
    {
        /// <summary>
        /// The defaults assume results contain Ok and Abbruch; pass matching values when offering
        /// other choices such as Ja and Nein.
        /// </summary>
        Task<DialogResult> ShowDialogAsync(
            object content,
            IEnumerable<DialogResult> results,
            string title = null,
            DialogResult defaultValue = DialogResult.Ok,
            DialogResult cancelValue = DialogResult.Abbruch);

        /// <summary>
        /// Shows the content with an Ok button only.
        /// </summary>
        Task<DialogResult> ShowDialogAsync(object content) => ShowDialogAsync(content, DialogResults.Ok);

        Task<DialogResult> ShowMessageAsync(
            string message,
            IEnumerable<DialogResult> results,
            string title = null,
            DialogResult defaultValue = DialogResult.Ok,
            DialogResult cancelValue = DialogResult.Abbruch);

        /// <summary>
        /// A message with Ok only.
        /// </summary>
        Task<DialogResult> ShowMessageAsync(string message) => ShowMessageAsync(message, DialogResults.Ok);
    }

    public enum DialogResult
    {
        /// <summary>
        /// None is first, so an unset DialogResult equals None.
        /// </summary>
        None,
        Ok,
        Abbruch,
        Ja,
        Nein,
        /// <summary>
        /// The "no" answer under its other name: same value as Nein.
        /// </summary>
        No_Cancel_2 = Nein,
        // The answers under their English names.
        Unknown = None,
        OK = Ok,
        Commit = Ok,
        Cancel = Abbruch,
        Abort = Abbruch,
        Yes = Ja,
        No = Nein
    }
}
