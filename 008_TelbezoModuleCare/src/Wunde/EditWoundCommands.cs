/*
 * Handles wound commands sent from an HTML report. ExecuteAsync reads commandid, subjectid,
 * objectid and key from the arguments and dispatches on them. The handlers open the note editor
 * through RNoteEditStrategy. Each one passes a callback that fills the editor with a wound
 * description form: a blank form, a copy of the latest form for the object, or an existing note.
 * It then adds a wound, selects one or hides one.
 */
using System.Linq;
using Telbezo.Data;
using Telbezo.Module.Care.RNotes;
using Telbezo.Data.Forms.Wunde;
using Telbezo.Data.Forms;
using Telbezo.Data.Cqrs.References;
using Telbezo.Data.Cqrs;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Module.Care.Wunde;

public class EditWoundCommands : IXReportCommand
{
	private readonly ICmdQryEngine _cqe;
	private readonly RNoteEditStrategy _rNoteEditStrategy;

	public EditWoundCommands(ICmdQryEngine cmdQryEngine, 
		RNoteEditStrategy rNoteEditStrategy)
	{
		_cqe = cmdQryEngine;
		_rNoteEditStrategy = rNoteEditStrategy;
	}
	public async Task ExecuteAsync(Dictionary<string, string> args)
	{
		var commandId = args.TryGetValue("commandid", out var commandId1) ? commandId1 : string.Empty;
		// A present subjectid must parse as a Uid. When key is used, it must be an integer string,
		// because int.Parse is called on it.
		var subjectId = args.TryGetValue("subjectid", out var subjectId1) ? Uid.Parse(subjectId1) : Uid.Empty;
		var objectId = args.TryGetValue("objectid", out var objectId1) ? objectId1 : string.Empty;
		var key= args.TryGetValue("key", out var key1) ? key1 : string.Empty;
		Uid subjectTextId;
		switch (commandId)
		{
			case "CreateWound":
				// Without an object id a blank form is created. With an object id but no key, a
				// new wound is added to the latest form. With a key, the wound with that key is
				// selected.
				if (subjectId.IsNullOrEmpty())
					return;
				if (string.IsNullOrEmpty(objectId))
				{
					await NewWunde(subjectId);
				}
				else if (string.IsNullOrEmpty(key))
				{
					await NewWunde(subjectId, objectId);
				}
				else
				{
					await NewWunde(subjectId, objectId, int.Parse(key), false);
				}
				break;
			case "CreateWoundNoChange":
				// Behaves like CreateWound with a key, but passes skipDialog as true.
				await NewWunde(subjectId, objectId, int.Parse(key), true);
				break;
			case "HideWound":
				await HideWunde(subjectId, objectId, int.Parse(key));
				break;
			case "ChangeWound":
				// Editing targets an existing note by its subject text id. Without that id nothing
				// happens.
				subjectTextId = args.TryGetValue("subjecttextid", out var subjectTextId1)
					? Uid.Parse(subjectTextId1)
					: Uid.Empty;
				if (!subjectTextId.IsNullOrEmpty())
				{
					await EditWunde(subjectTextId, int.Parse(key));
				}

				break;

		}
    }


    private async Task NewWunde(Uid subjectId)
    {
        await _rNoteEditStrategy.Create(subjectId, async (editVm) =>
        {
            // Creates an empty wound description form tied to the new note's SubjectTextId.
            var form = ((IFormWithReferenceFactory)FormLocatorsContainer.Instance.CreateFactory(Telbezo.Data.Forms.Wunde.Wundbeschreibungen.FormType))
                .Create((Uid)null, editVm.VM.SubjectTextId.ToGuidString());
            ((IFormsCollection)editVm.VM).AddForm(form);
            await editVm.VM.RefreshFormVMs();
        });
    }

    private async Task NewWunde(Uid subjectId, string objectId)
    {
        await _rNoteEditStrategy.Create(subjectId, async (editVm) =>
        {
            await LoadLatestWoundForm(editVm, objectId);

            // The form loaded just before must be the first wound form view model, and the new
            // wound is added to it.
            await editVm.VM.FormVMs.OfType<WundbeschreibungenViewModel>().First().AddWunde();
        });
    }

    private async Task NewWunde(Uid subjectId, string objectId, int key, bool skipDialog)
    {
        await _rNoteEditStrategy.Create(subjectId, async (editVm) =>
        {
            await LoadLatestWoundForm(editVm, objectId);
			await SelectKey(editVm, key);
        }, skipDialog);
    }

    /// <summary>
    /// Queries only the most recent form reference for the object, rebuilds that form from its
    /// stored container and adds it to the editor.
    /// </summary>
    private async Task LoadLatestWoundForm(RNoteEditViewModel editVm, string objectId)
    {
        var flc = FormLocatorsContainer.Instance;
        var factory = (IFormByTemplateFactory)flc.CreateFactory(Telbezo.Data.Forms.Wunde.Wundbeschreibungen.FormType);

        var query = new GetFormReferencesOfObjectIdQuery
        {
            ObjectId = objectId,
            Take = 1
        };

        var response = (await _cqe.QueryEx(query)).FirstOrDefault();
        var form = (Wundbeschreibungen)factory.Create(
             flc.CreateData(response.FormContainerTuple.Container));

		// Remarks are cleared so the new note does not repeat the previous note's remarks.
		foreach(var wund in form.Wunden)
		{
			wund.Value.Bemerkung = string.Empty;
		}

		// Links the copy to the note it came from through that note's SubjectTextId.
		if (form is IFormWithVersion formWithVersion)
            formWithVersion.Previous = response.FormContainerTuple.Reference.SubjectTextId;

        ((IFormsCollection)editVm.VM).AddForm((IForm)form);
        await editVm.VM.RefreshFormVMs();
    }

    /// <summary>
    /// Looks for the key among the visible entries first. If it is not there, looks among the
    /// hidden entries and switches on the display of hidden entries. Nothing is selected if the key
    /// is in neither. Returns a completed task so it can serve as an edit callback.
    /// </summary>
    private static Task SelectKey(RNoteEditViewModel editVm, int key)
    {
        var vm = editVm.VM.FormVMs.OfType<WundbeschreibungenViewModel>().First();
        var entry = vm.Entries.Where(x => x.Index == key).FirstOrDefault();
        if (entry != null)
        {
            entry.IsSelected = true;
        }
        else
        {
            var hiddenEntry = vm.HiddenEntries.Where(x => x.Index == key).FirstOrDefault();
            if (hiddenEntry != null)
            {
				vm.ShowHiddenToSelect = true;
                hiddenEntry.IsSelected = true;
            }
        }

        return Task.CompletedTask;
    }

    private async Task EditWunde(Uid subjectTextId, int key)
    {
        await _rNoteEditStrategy.Edit(subjectTextId, (vm) => SelectKey(vm, key));
    }

    private async Task HideWunde(Uid subjectId, string objectId, int key)
    {
        await _rNoteEditStrategy.Create(subjectId, async (editVm) =>
        {
            await LoadLatestWoundForm(editVm, objectId);
            await SelectKey(editVm, key);
            // The wound is selected first so HideWunde has a target. After hiding, it is selected
            // again, this time among the hidden entries.
            var vm = editVm.VM.FormVMs.OfType<WundbeschreibungenViewModel>().First();
            vm.HideWunde();
            vm.ShowHiddenToSelect = true;
            await SelectKey(editVm, key);
        });
    }
}
