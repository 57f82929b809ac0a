/*
 * Shows modal dialogs through Caliburn.Micro's window manager and turns the chosen button into a
 * DialogResult. A plain message is first wrapped in a MessageBoxViewModel. Every busy indicator is
 * stopped before the dialog opens.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Caliburn.Micro;
using Telbezo.Infrastructure.Busy;

namespace Telbezo.Infrastructure.Dialog
{
    public class DialogManager : IDialogManager
    {
        private readonly IWindowManager _windowManager;
        private readonly IIsBusyController _isBusyController;

        public DialogManager(IWindowManager windowManager, IIsBusyController isBusyController)
        {
            _windowManager = windowManager;
            _isBusyController = isBusyController;
        }

        private MessageBoxViewModel CreateMessageBox(string message)
        {
            return new MessageBoxViewModel().Start(message);
        }

        public async Task<DialogResult> ShowDialogAsync(object content, IEnumerable<DialogResult> results, string title = null, DialogResult defaultValue = DialogResult.Yes, DialogResult cancelValue = DialogResult.No)
        {
            if (results == null)
            {
                throw new System.ArgumentNullException("dialogButtons");
            }

            // The busy controller is optional; when null this step is skipped.
            _isBusyController?.StopAll();
            var host = await DialogHostViewModel.Start(title, content, results, defaultValue, cancelValue);
            await _windowManager.ShowDialogAsync(host);

            // A null result or a result that is not a DialogResult maps to None.
            return host.DialogResult as DialogResult? ?? DialogResult.None;
        }

        public Task<DialogResult> ShowMessageAsync(string message, IEnumerable<DialogResult> dialogButtons, string title = null, DialogResult defaultValue = DialogResult.Yes, DialogResult cancelValue = DialogResult.No)
        {
            var messageBox = CreateMessageBox(message);
            return ShowDialogAsync(messageBox, dialogButtons, title, defaultValue, cancelValue);
        }
    }
}
