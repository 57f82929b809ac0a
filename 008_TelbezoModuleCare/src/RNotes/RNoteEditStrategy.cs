/*
 * Runs the edit dialog for an RNote inside a unit of work, committing when it is confirmed and
 * rolling back when it is cancelled. After confirmation, forms carrying a date are aligned to the
 * note's From date. Versioned forms are then merged with the matching form of their previous note.
 * Remove marks a note deleted and trims a future end date. Create builds a one-day note for today
 * and saves it only if it is confirmed and not empty.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Cache;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.Forms;
using Telbezo.Data.Read;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Care.RNotes;

public class RNoteEditStrategy
{
    private readonly ILogger<RNoteEditStrategy> _logger;
    private readonly ISystemClock _systemClock;
    private readonly IDialogManager _dialogManager;
    private readonly Func<RNoteEditViewModel> _editVMFactory;
    private readonly IAuthenticationContext _authenticationContext;
    private readonly IUnitOfWorkManager _uowManager;
    public RNoteEditStrategy(Func<RNoteEditViewModel> editVMFactory, IDialogManager dialogManager, IUnitOfWorkManager uowManager, IAuthenticationContext authenticationContext, ISystemClock systemClock, ILogger<RNoteEditStrategy> logger)
    {
        _logger = logger;
        _systemClock = systemClock;
        _dialogManager = dialogManager;
        _editVMFactory = editVMFactory;
        _authenticationContext = authenticationContext;
        _uowManager = uowManager;
    }

    /// <summary>
    /// Loads the note in a fresh unit of work and delegates to the private Edit; a null result
    /// means cancelled and triggers a rollback.
    /// </summary>
    public async Task<RNote> Edit(Uid subjctTextId, Func<RNoteEditViewModel, Task> onStart = null, bool skipDialog = false)
    {
        var uow = _uowManager.GetUoW();
        var rNote = await uow.DoE.GetDataObjectRepository<RNote>().GetDataObjectById(subjctTextId);
        var result = await Edit(rNote, onStart, skipDialog);
        if (result != null)
        {
            // Only newly added notes are reassigned to the current subject; existing notes keep
            // their owner.
            if (uow.DoE.GetEntityState(result.Id) == EntityState.Added)
            {
                var subjectId = (await _authenticationContext.GetPrincipal()).GetSubjectId();
                if (subjectId != null && result.OwnerId != subjectId)
                {
                    result.OwnerId = subjectId;
                }
            }

            await uow.DoE.CommitAsync();
        }
        else
        {
            uow.DoE.Rollback();
        }

        return result;
    }

    /// <summary>
    /// Returns the same instance that was passed in, modified in place, or null when cancelled.
    /// Start runs before onStart so the callback sees an initialized view model.
    /// </summary>
    private async Task<RNote> Edit(RNote rnote, Func<RNoteEditViewModel, Task> onStart = null,
        bool skipDialog = false)
    {
        var result = rnote;

        var vm = _editVMFactory();
        await vm.Start(rnote);
        var onStartTask = onStart?.Invoke(vm);
        if (onStartTask != null)
        {
            await onStartTask;
            // Only a Task<bool> that yields false cancels; a plain Task, or true, continues.
            // Reading Result is non-blocking here because the task was already awaited.
            if (onStartTask is Task<bool> onStartResult && !onStartResult.Result)
            {
                _logger.LogInformation("cancel edit after return false");
                return null;
            }
        }

        var vmResult = skipDialog
            ? DialogResult.Ok
            : await _dialogManager.ShowDialogAsync(vm, DialogResults.OkCancel, "Bericht");
        if (vmResult != DialogResult.Ok)
        {
            result = null;
            return result;
        }

        // Post-processing runs only after Ok: date alignment first, then version merging, each
        // re-serializing the container's Data.
        var ftl = FormLocatorsContainer.Instance.FormTypeLocator;
        var formsWithDate = rnote.Forms.Where(x => ftl.Locate(x.Value).Item1.ImplementsInterface(typeof(IWithDate)));
        foreach (var formWithDate in formsWithDate)
        {
            ApplyFormWithDate(rnote, formWithDate.Value);
        }
        
        var formsWithVersion = rnote.Forms.Where(x => ftl.Locate(x.Value).Item1.ImplementsInterface(typeof(IFormWithVersion)));
        foreach (var formWithVersion in formsWithVersion)
        {
            await ApplyFormWithVersion(formWithVersion.Value);
        }

        return result;
    }

    private void ApplyFormWithDate(RNote rnote, FormContainer formContainer)
    {
        // Data is rewritten only when the dates differ, e.g. form date on the 3rd with From on the
        // 5th sets the form to the 5th.
        if (FormLocatorsContainer.Instance.CreateData(formContainer) is IWithDate withDate
            && withDate.Date != rnote.From)
        {
            withDate.Date = rnote.From;
            formContainer.Data = ((IForm)withDate).ToByteString();
        }
    }

    /// <summary>
    /// Looks up form.Previous through DoA rather than the current unit of work and merges the first
    /// previous form of the same Type. Data is re-serialized even when no previous note or form is
    /// found.
    /// </summary>
    private async Task ApplyFormWithVersion(FormContainer formContainer)
    {
        var form = (FormLocatorsContainer.Instance.CreateData(formContainer) is IFormWithVersion f ? f : null);
        var previousRNote = (await _uowManager.DoA.GetDataObjectRepository<RNote>().GetDataObjectById(form.Previous));
        if (previousRNote != null)
        {
            var previousFormContainer = previousRNote.Forms.Where(x => x.Value.Type == formContainer.Type).Select(x => x.Value).FirstOrDefault();
            if (previousFormContainer != null)
            {
                var previousForm = FormLocatorsContainer.Instance.CreateData(previousFormContainer) as IFormWithVersion;
                form.ApplyDiff(previousForm);
            }
        }

        formContainer.Data = ((IMessage)form).ToByteString();
    }

    public async Task Remove(Uid subjctTextId)
    {
        var uow = _uowManager.GetUoW();
        var rnote = (await uow.DoE.GetDataObjectRepository<RNote>().GetDataObjectById(subjctTextId));
        var keyword = rnote.GetKeyword();
        if (await _dialogManager.ShowMessageAsync($"Wollen Sie den Bericht {Environment.NewLine}{Environment.NewLine}'{keyword}'{Environment.NewLine}{Environment.NewLine} wirklich löschen?", DialogResults.YesNo, "Bericht löschen") == DialogResult.Yes)
        {
            rnote.IsDeleted = true;
            // Only multi-day notes ending after today are trimmed, e.g. From 1st, To 20th, today
            // 10th gives To 10th; From 15th, To 20th, today 10th gives To 15th.
            if (rnote.From.Date != rnote.To.Date && rnote.To > _systemClock.LdToday())
            {
                if (rnote.From > _systemClock.LdToday())
                {
                    rnote.To = rnote.From;
                }
                else
                {
                    rnote.To = _systemClock.LdToday();
                }
            }

            await uow.DoE.CommitAsync();
        }
    }

    public async Task Create(Uid subjectId, Func<RNoteEditViewModel, Task> onStart = null, bool skipDialog = false)
    {
        var uow = _uowManager.GetUoW();
        var today = _systemClock.LdToday();
        // New notes start as a single day, today, owned by the current subject.
        var rnote = new RNote
        {
            Id = Uid.NewGuid(),
            SubjectId = subjectId, 
            From = today, 
            To = today, 
            OwnerId = (await _authenticationContext.GetPrincipal()).GetSubjectId()
        };
        // The entity is added before editing so the private Edit works on a tracked object; the
        // rollback below discards it.
        uow.DoE.AddEntity(rnote);
        rnote = await Edit(rnote, onStart, skipDialog);
        if (rnote != null && !rnote.IsEmpty())
        {
            await uow.DoE.CommitAsync();
        }
        else
        {
            uow.DoE.Rollback();
        }
    }
}
