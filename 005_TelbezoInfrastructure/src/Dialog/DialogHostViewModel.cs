/*
 * Caliburn.Micro conductor that wraps one content item as a dialog with a row of result buttons.
 * Start builds one command per DialogResult, and each command closes the dialog with its own
 * value. TryClose records the result and sets IsClosing, which also disables the actions, so only
 * the first result is kept. OnViewAttached sizes the view from the main window, and
 * ActivateItemAsync hides the title for IHideDialogTitle content.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Common.UI;

namespace Telbezo.Infrastructure.Dialog
{
    public sealed class DialogHostViewModel : Conductor<object>
    {
        private IEnumerable<IActionCommand> _dialogButtons;
        private bool _isClosing;
        private object _dialogResult;
        private bool _showTitle = true;

        private DialogHostViewModel()
        {
        }

        internal static async Task<DialogHostViewModel> Start(string title, object content, IEnumerable<DialogResult> results, DialogResult defaultValue, DialogResult cancelValue)
        {
            var result = new DialogHostViewModel();
            result.DisplayName = title ?? string.Empty;

            // Select is deferred, so command objects are created each time DialogButtons is
            // enumerated.
            result._dialogButtons = results.Select(x =>
                                                   {
                                                       // The button label is the enum member's name; the
                                                       // command closes with that DialogResult.
                                                       var cmd = ActionCommand.CreateSync($"{x}", () => result.TryClose(x));
                                                       // Default and cancel flags are set only on the
                                                       // buttons whose result matches the given values.
                                                       cmd.IsDefaultCommand = x == defaultValue;
                                                       cmd.IsCancelCommand = x == cancelValue;
                                                       return cmd;
                                                   });
            await result.ActivateItemAsync(content);
            return result;
        }

        public static DialogHostViewModel GetCurrent(object source)
        {
            // Returns null when the child's parent is not a dialog host; a source that is not an
            // IChild, including null, is logged and throws.
            if (source is IChild d)
            {
                return d.Parent as DialogHostViewModel;
            }

            var msg = "GetCurrent '" + source?.GetType().Name + "' failed!";
            typeof(DialogHostViewModel).Log().Error(msg);
            throw new Exception(msg);
        }

        public bool ShowTitle
        {
            get => _showTitle;
            set => this.SetProperty(ref _showTitle, value, () => ShowTitle);
        }

        public IEnumerable<IActionCommand> DialogButtons
        {
            get => _dialogButtons;
            set
            {
                _dialogButtons = value;
                NotifyOfPropertyChange(() => DialogButtons);
            }
        }

        public bool ActionsEnabled => !IsClosing;

        public bool IsClosing
        {
            get => _isClosing;
            set
            {
                _isClosing = value;
                NotifyOfPropertyChange(() => IsClosing);
                NotifyOfPropertyChange(() => ActionsEnabled);
            }
        }

        public object DialogResult
        {
            get => _dialogResult;
            private set
            {
                _dialogResult = value;
                NotifyOfPropertyChange(() => DialogResult);
            }
        }

        /// <summary>
        /// Closes with a null result, which DialogManager reports as DialogResult.None.
        /// </summary>
        public void TryClose() => TryClose(null);

        public void TryClose(object dialogResult)
        {
            // A second close request after the first is ignored, so the first button's result
            // wins.
            if (IsClosing)
            {
                return;
            }
            IsClosing = true;
            // The result is set before closing, so it is readable once the window manager's
            // ShowDialogAsync returns.
            DialogResult = dialogResult;
            TryCloseAsync();
        }

        protected override void OnViewAttached(object view, object context)
        {
            // Example: a maximized main window with ActualWidth 1600 gives 1552, which is applied;
            // 480 leaves the view's width unchanged.
            var width = System.Windows.Application.Current.MainWindow.ActualWidth * (System.Windows.Application.Current.MainWindow.WindowState == System.Windows.WindowState.Maximized ? .97 : 1);
            if (width > 500)
            {
                ((System.Windows.FrameworkElement)view).Width = width;
            }

            var height = System.Windows.Application.Current.MainWindow.ActualHeight * (System.Windows.Application.Current.MainWindow.WindowState == System.Windows.WindowState.Maximized ? .97 : 1);

            if (height > 500)
            {
                ((System.Windows.FrameworkElement)view).Height = height;
                ((System.Windows.FrameworkElement)view).MaxHeight = height;
            }

            base.OnViewAttached(view, context);
        }

        public override Task ActivateItemAsync(object item, System.Threading.CancellationToken cancellationToken = default)
        {
            // Content implementing IHideDialogTitle turns the title off; any other content turns
            // it back on.
            ShowTitle = !(item is IHideDialogTitle);
            return base.ActivateItemAsync(item, cancellationToken);
        }
    }
}
