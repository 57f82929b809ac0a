/*
 * Dialog view model for signing documentation, built on DocumentationEditViewModel. It adds a
 * toggle for a time-edit popup. Its closing path runs the base close and then closes the hosting
 * dialog with Ok or Cancel. Entries flagged PresentToUser are inserted first as placeholders
 * without their middle value, then swapped for the real entry about 25 ms later on the dispatcher
 * captured at construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Threading;
using Caliburn.Micro;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Forms;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure.Care.Documentation;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Care
{
    public class SigningEditViewModel : DocumentationEditViewModel, IHideDialogTitle, IChild
    {
        /// <summary>
        /// Captured on the constructing thread. The delayed swaps in InsertEntry are marshalled
        /// back to it.
        /// </summary>
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

        // Fields
        private bool _isTimeEditOpen;

        // Constructors
        public SigningEditViewModel(
            IEnumerable<IDocumentationMessageInitializer> signingMessageInitializer,
            IEnumerable<IDocumentationMessageCleaner> signingMessageCleaner, StandardTasksSearchStrategy standardTasksSearchStrategy,
            ICmdQryEngine standardQryEngine, IInformationProviderFactory informationProviderFactory, FlyoutCurrentStandardTasks flyoutCurrentStandardTasks,
            Common.Session.IAuthenticationContext authenticationContext, IDataCollectorFactory dataCollectorFactory,
            Common.Interval.ITimingContextProvider timingContextProvider, Common.ISystemClock systemClock) : base(
            signingMessageInitializer, signingMessageCleaner, standardTasksSearchStrategy, standardQryEngine,
            informationProviderFactory,
            flyoutCurrentStandardTasks, authenticationContext, dataCollectorFactory, timingContextProvider, systemClock)
        {
        }

        // Properties
        public bool IsTimeEditOpen
        {
            get => _isTimeEditOpen;

            // Notifies only when the value really changes.
            set
            {
                if (_isTimeEditOpen != value)
                {
                    _isTimeEditOpen = value;
                    OnPropertyChanged(nameof(IsTimeEditOpen));
                }
            }
        }

        object IChild.Parent { get; set; }


        // Methods
        public void OpenTimeEdit()
        {
            // With no time set, the first call only fills in the current time of day (for example
            // 14:30 becomes a 14:30:00 span) and does not open the editor. A later call opens it.
            if (!SelectedTime.HasValue)
            {
                SelectedTime = DateTime.Now.Subtract(DateTime.Today);
                return;
            }

            IsTimeEditOpen = true;
        }

        public void CloseTimeEdit()
        {
            IsTimeEditOpen = false;
        }


        public void Close(object dialogResult)
        {
            // Any result other than DialogResult.Ok, including null, is treated as cancel. The
            // close runs without being awaited.
            var isCancel = !(dialogResult is DialogResult r && r == DialogResult.Ok);
            _ = KickClose(isCancel);
        }


        public override async Task KickClose(bool isCancel)
        {
            await base.KickClose(isCancel);

            // When no dialog host is found, only the base close has run.
            var currentDialogHostViewModel = DialogHostViewModel.GetCurrent(this);
            if (currentDialogHostViewModel == null)
            {
                return;
            }

            // Hide dialog host
            var dialogResult = isCancel ? DialogResult.Cancel : DialogResult.Ok;
            currentDialogHostViewModel.TryClose(dialogResult);
        }


        protected override Task OnInitialize(Telbezo.Data.Uid subjectId, Telbezo.Data.LocalDate date,
            IEnumerable<SigningSchedule> schedules, IEnumerable<PTask> ptasks)
        {
            // The lists of the dialog are filled from the schedules and plan tasks kept by the base.
            FillContainers();
            return base.OnInitialize(subjectId, date, schedules, ptasks);
        }


        protected override void InsertEntry(IList<DocumentationEntry> list, int index,
            DocumentationEntry entry)
        {
            if (entry.PresentToUser)
            {
                // A placeholder keeps the slot at the index. After the delay, that same index is
                // overwritten with the real entry on the captured dispatcher.
                list.Insert(index, new DocumentationEntry(entry.Container, null, entry.PresentToUser));
                _ = Task.Delay(25).ContinueWith(_ =>
                        _dispatcher.Invoke(() => list[index] = entry)
                );
                return;
            }

            // Entries not presented to the user use the base insertion unchanged.
            base.InsertEntry(list, index, entry);
        }
    }
}
