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

        Task<DialogResult> ShowMessageAsync(
            string message,
            IEnumerable<DialogResult> results,
            string title = null,
            DialogResult defaultValue = DialogResult.Ok,
            DialogResult cancelValue = DialogResult.Abbruch);
    }

    public enum DialogResult
    {
        /// <summary>
        /// None is first, so an unset DialogResult equals None.
        /// </summary>
        None,
        Ok,
        OK = Ok,
        Abbruch,
        Ja,
        Nein,
        /// <summary>
        /// The "no" answer under its other name: same value as Nein.
        /// </summary>
        No_Cancel_2 = Nein,
        No = Nein,
    }
}
