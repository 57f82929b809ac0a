/*
 * Runs the dialog-driven workflows to create, edit, comment on and drop notes. Create and Edit
 * open a NoteEditViewModel through the dialog manager. On OK they commit through a unit of work
 * obtained before the dialog; otherwise they roll it back. Edit turns a note whose text ends up
 * blank into a drop and can chain into AddComment. Drop checks permission through
 * NoteViewModelDataFiller before sending a command.
 */
using System;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Cqrs.Notes;
using Telbezo.Data.Notes;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Infrastructure.Notes
{
    internal class NoteEditStrategy : INoteEditStrategy
    {
        private readonly Func<NoteEditViewModel> _editVmFactory;
        private readonly IDialogManager _dialogManager;
        private readonly NoteViewModelDataFiller _noteViewModelDataFiller;
        private readonly ISystemClock _systemClock;
        private readonly IUnitOfWorkManager _uowManager;

        public NoteEditStrategy(Func<NoteEditViewModel> editVmFactory, IDialogManager dialogManager,
            IUnitOfWorkManager uowManager,
            NoteViewModelDataFiller noteViewModelDataFiller, ISystemClock systemClock)
        {
            _uowManager = uowManager;
            _editVmFactory = editVmFactory;
            _dialogManager = dialogManager;
            _noteViewModelDataFiller = noteViewModelDataFiller;
            _systemClock = systemClock;
        }


        public async Task<Note> Create(LocalDate date, Uid[] subjectIdsAt = null, Uid[] subjectIdsTagged = null)
        {
            var uow = _uowManager.GetUoW();
            var principal = await uow.AuthContext.GetPrincipal();
            var note = new Note
            {
                Id = Uid.NewGuid(),
                SubjectId = principal.GetSubjectId(),
                From = date,
                To = date.Date == date ? date.DayEndDate() : date
            };
            // The feeds are only extended for non-empty arrays; null and empty are treated alike.
            if (subjectIdsAt?.Length > 0)
            {
                note.SubjectAtFeed.AddRange(subjectIdsAt);
            }

            if (subjectIdsTagged?.Length > 0)
            {
                note.SubjectTaggedFeed.AddRange(subjectIdsTagged);
            }

            var editVm = _editVmFactory();
            await editVm.StartEdit(note);
            editVm.CanComment = false;
            var dialogResult = await _dialogManager.ShowDialogAsync(editVm, DialogResults.OkCancel);
            switch (dialogResult)
            {
                case DialogResult.Ok:
                    // The note is added to the unit of work only on OK, so a cancelled note is
                    // never stored.
                    uow.DoE.AddEntity(note);
                    await uow.DoE.CommitAsync();
                    return note;
                default:
                    uow.DoE.Rollback();
                    return null;
            }
        }

        public async Task<Note> Edit(Uid noteId)
        {
            var vm = new NoteViewModel(noteId);
            await _noteViewModelDataFiller.Fill(new[] { vm });
            var uow = _uowManager.GetUoW();
            // The note is read through the same unit of work that is later committed or rolled
            // back.
            var note = await uow.DoE.GetDataObjectRepository<Note>().GetDataObjectById(noteId);
            var editVm = _editVmFactory();
            await editVm.StartEdit(note);

            var dialogResult = await _dialogManager.ShowDialogAsync(editVm, DialogResults.OkCancel);
            switch (dialogResult)
            {
                case DialogResult.Ok:
                    // Saving a note whose text is null, empty or whitespace deletes it instead and
                    // returns null; if Drop refuses, nothing is committed.
                    if (String.IsNullOrWhiteSpace(note.Text?.Trim()))
                    {
                        await Drop(noteId);
                        return null;
                    }

                    await uow.DoE.CommitAsync();
                    // The comment prompt appears only after the note commit has completed.
                    if (editVm.AddCommentFlag)
                    {
                        await AddComment(noteId);
                    }

                    return note;
                default:
                    uow.DoE.Rollback();
                    // Cancel still returns the note object, whereas Create returns null on cancel.
                    return note;
            }
        }

        public async Task<NoteComment> AddComment(Uid noteId)
        {
            var vm = new AddCommentViewModel();
            var dialogResult = await _dialogManager.ShowDialogAsync(vm, DialogResults.OkCancel);
            // Cancel or an empty text returns null and stores nothing; whitespace-only text is
            // accepted.
            if (dialogResult != DialogResult.Ok
                || String.IsNullOrEmpty(vm.Text))
            {
                return null;
            }

            var uow = _uowManager.GetUoW();
            var comment = new NoteComment
            {
                Id = Uid.NewGuid(),
                NoteId = noteId,
                SubjectId = (await uow.AuthContext.GetPrincipal()).GetSubjectId(),
                Date = _systemClock.LdNow(),
                Text = vm.Text
            };
            uow.DoE.AddEntity(comment);
            await uow.DoE.CommitAsync();
            return comment;
        }

        public async Task Drop(Uid noteId)
        {
            var vm = new NoteViewModel(noteId);
            await _noteViewModelDataFiller.Fill(new[] { vm });
            // The drop is silently skipped when the filled data says the note may not be dropped,
            // and callers get no signal.
            if (!vm.Data.CanDrop)
            {
                return;
            }

            var cmd = new DropNoteCommand
            {
                Id = noteId
            };
            // Sent through the manager's command engine rather than a unit of work, so no commit
            // call follows.
            await _uowManager.CmdQryEngine.ExecuteAsync(cmd);
        }
    }
}
