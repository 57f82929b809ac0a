/*
 * Shows a set of notes by loading their ids into a notes view model and then opening that view
 * model as a dialog. Fill runs first, so the dialog opens with the new entries; every entry has
 * the same default date, so the stable ordering keeps the ids in their given order.
 */
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Infrastructure.Navigation;

namespace Telbezo.Infrastructure.Notes
{
    class NoteViewStrategy : INoteViewStrategy
    {
        private NotesViewModel _viewModel;
        private IDialogManager _dialogManager;
        
        public NoteViewStrategy(NotesViewModel notesViewModel, IDialogManager dialogManager)
        {
            _viewModel = notesViewModel;
            _dialogManager = dialogManager;
        }
        
        public async Task View(Uid[] ids)
        {
            _viewModel.Fill(ids.Select(x => new NotesViewModel.FillEntry
            {
                Id = x
            }));

            await _dialogManager.ShowDialogAsync(_viewModel);
        }
    }
}
