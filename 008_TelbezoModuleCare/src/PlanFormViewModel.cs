/*
 * Drives a dialog-based editor for report notes tied to one plan reason, and shows that plan
 * reason's forms in an embedded XReport browser view. Init must run first: it stores the plan
 * reason, the refresh callback and the current principal, which CanEdit, Add and Create all read.
 * Edit, Add and Create each get a unit of work and pass the note to Edit_internal. Edit_internal
 * opens the editor dialog and, on OK, commits only that note and calls the refresh callback. When
 * the dialog is cancelled, Add and Create detach the new note again, while Edit leaves the
 * existing note untouched.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Scopes;
using Telbezo.Data.UnitOfWork;
using Telbezo.Common.Session;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.XReport;
using Telbezo.Data.Forms;
using Telbezo.Module.Care.RNotes;
using Telbezo.Common;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Cache;
using Telbezo.Data.Read;
using Telbezo.Utils;
using Telbezo.Infrastructure.Navigation;

namespace Telbezo.Module.Care;

public class PlanFormViewModel : XReportHtmlBaseViewModel, IWebBrowserDisplay
{
    private IUnitOfWorkManager _unitOfWorkManager;
    private IAuthenticationContext _authenticationContext;
    private Func<Telbezo.Module.Care.RNotes.RNoteEditViewModel> _editVMFactory;
    private IDialogManager _dialogManager;
    private ISystemClock _systemClock;
    private RNoteXReportCommandStrategy _rNoteXReportCommandStrategy;
    private PlanReasonFormContainer _prfContainer;
    private RNote[] _rNotes;
    private ITelbezoPrincipal _principal;
    private RNoteViewModel _editVM;
    private PlanReason _planReason;
    private Func<Task> _refreshDelegate;

    public PlanFormViewModel(
        IWebBrowserProxy webBrowserProxy,
        IXReportCommandProvider xReportCommandProvider,
        IUnitOfWorkManager unitOfWorkManger,
        IAuthenticationContext authenticationContext,
        Func<RNoteEditViewModel> editVMFactory,
        IDialogManager dialogManager,
        ISystemClock systemClock,
        RNoteXReportCommandStrategy rNoteXReportCommandStrategy)
        : base(webBrowserProxy, xReportCommandProvider)
    {
        _unitOfWorkManager = unitOfWorkManger;
        _authenticationContext = authenticationContext;
        _editVMFactory = editVMFactory;
        _dialogManager = dialogManager;
        _systemClock = systemClock;
        _rNoteXReportCommandStrategy = rNoteXReportCommandStrategy;

        _rNotes = Array.Empty<RNote>();
    }

    public PlanReasonFormContainer PrfContainer { get => _prfContainer; private set { _prfContainer = value; NotifyOfPropertyChange(() => PrfContainer); } }
    public RNote[] RNotes { get => _rNotes; private set { _rNotes = value; NotifyOfPropertyChange(() => RNotes); } }
    public RNoteViewModel EditVM { get => _editVM; private set { _editVM = value; NotifyOfPropertyChange(() => EditVM); } }

    /// <summary>
    /// A note is editable only if it is mutable or owned by the signed-in subject, and only if its
    /// From date is today; a note from yesterday fails even for its owner.
    /// </summary>
    public bool CanEdit(RNote rnote)
    {
        if (!(rnote.Mutable || _principal.Identity.SubjectId == rnote.OwnerId.ToGuidEx2()))
            return false;

        if (rnote.From.Date != LocalDate.Today)
            return false;

        return true;
    }

    /// <summary>
    /// Reloads the note by id through a fresh unit of work, so the dialog edits that unit's tracked
    /// copy rather than the instance in RNotes.
    /// </summary>
    public async Task Edit(RNote rnote)
    {
        IUnitOfWork uow = _unitOfWorkManager.GetUoW();
        RNote rn1 = await uow.DoE.GetDataObjectRepository<RNote>().GetDataObjectById(rnote.Id);

        await Edit_internal(uow, rn1);
    }

    /// <summary>
    /// Adding is offered only where editing is not, and only for notes holding exactly one form,
    /// because Add copies that single form through Single().
    /// </summary>
    public bool CanAdd(RNote rnote)
    {
        return !CanEdit(rnote) && rnote.FormsCount == 1;
    }

    /// <summary>
    /// Builds a new note for the same subject, dated today and owned by the current subject. It
    /// then seeds the note from the source note's only form. The form is copied only if the factory
    /// for that form type implements IFormByTemplateFactory; otherwise the new note starts without
    /// a form.
    /// </summary>
    public async Task Add(RNote rnote)
    {
        IUnitOfWork uow = _unitOfWorkManager.GetUoW();
        LocalDate now = _systemClock.LdNow();
        RNote rn1 = new RNote()
        {
            Id = Uid.NewGuid(),
            SubjectId = rnote.SubjectId,
            From = now,
            To = now,
            OwnerId = _principal.GetSubjectId(),
        };

        uow.DoE.AddEntity(rn1);

        FormLocatorsContainer l0 = FormLocatorsContainer.Instance;
        FormContainer fc1 = rnote.Forms.Single().Value;
        IFormByTemplateFactory? ffactory = l0.CreateFactory(fc1.Type) as IFormByTemplateFactory;

        if (ffactory != null)
        {
            IForm form = ffactory.Create(l0.CreateData(fc1));
            rn1.AddForm(form);
        }

        // Edit_internal returns false on cancel, so the uncommitted note is removed from the unit
        // of work and is not saved later by another commit.
        if (!await Edit_internal(uow, rn1))
            uow.DoE.RemoveEntity(rn1);
    }

    /// <summary>
    /// Creates a new note for the plan reason with a fresh form of the named standard type, linked
    /// to the plan reason's id.
    /// </summary>
    public async Task Create(string stdForm)
    {
        IUnitOfWork uow = _unitOfWorkManager.GetUoW();

        // Edit_internal commits only the note's id, so pending edits to the plan reason text are
        // tidied and committed here first.
        if (uow.DoE.GetEntityState(_planReason.Id) == EntityState.Modified)
        {
            PlanReason plan2 = await uow.DoE.GetDataObjectRepository<PlanReason>().GetDataObjectById(_planReason.Id);

            plan2.Text = MarkdownScanner.Tidy(_planReason.Text) ?? string.Empty;

            await uow.DoE.CommitAsync();
        }

        LocalDate from_to = _systemClock.LdNow();
        RNote rn1 = new RNote()
        {
            Id = Uid.NewGuid(),
            SubjectId = _planReason.SubjectId,
            From = from_to,
            To = from_to,
            OwnerId = _principal.GetSubjectId(),
        };

        uow.DoE.AddEntity(rn1);

        FormLocatorsContainer l0 = FormLocatorsContainer.Instance;
        // Resolves the form name to a type id, then to a factory type, then instantiates that
        // factory by reflection.
        int tid = l0.FormTypeLocator.Locate(stdForm);
        Type? factoryType = l0.FormFactoryTypeLocator.Locate(tid);
        IForm form = (Activator.CreateInstance(factoryType) as IFormWithReferenceFactory).Create(_planReason.Id, null);

        rn1.AddForm(form);

        if (!await Edit_internal(uow, rn1))
            uow.DoE.RemoveEntity(rn1);
    }

    public bool CanViewVersions(RNote rnote)
    {
        // A null note yields false instead of throwing.
        return rnote?.HasVersions() ?? false;
    }

    public async Task ViewVersions(RNote rnote)
    {
        // Opens the version view by sending a "ViewVersions" command with the note id to the
        // command strategy rather than navigating directly.
        XReportSendCommand cmd = XReportSendCommand.Create("ViewVersions", ("id", rnote.Id.ToGuidString()));
        await _rNoteXReportCommandStrategy.InvokeXReportSentCommand(cmd.GetCommandId(), cmd.Data);
    }

    private async Task<bool> Edit_internal(IUnitOfWork uow, RNote rnote)
    {
        RNoteEditViewModel vm = _editVMFactory();
        await vm.Start(rnote);

        DialogResult res = await _dialogManager.ShowDialogAsync(vm, DialogResults.OkCancel, "Bericht");
        if (res == DialogResult.Ok)
        {
            // Only this note's id is committed, which keeps other pending changes in the unit of
            // work out of this save.
            await uow.DoE.CommitAsync([rnote.Id]);

            if (_refreshDelegate != null)
                await _refreshDelegate();

            return true;
        }

        return false;
    }

    public async Task Init(PlanReason reason, PlanReasonFormContainer prfContainer, Func<Task> refreshDelegate)
    {
        _planReason = reason;
        _refreshDelegate = refreshDelegate;

        // Clears the previous report before loading, so the old plan's view is not shown while the
        // notes and principal are fetched.
        SetXReport(null);

        PrfContainer = prfContainer;

        // Loads the notes referenced by the container's form references through the read-side
        // access instead of a unit of work.
        RNotes = await _unitOfWorkManager.DoA.GetDataObjectRepository<RNote>().GetDataObjectsById(prfContainer.FormReferences.Select(x => x.SubjectTextId));

        _principal = await _authenticationContext.GetPrincipal();

        // The URL is built as the principal's endpoint followed by /views/PlanReasonForms/ and the
        // plan reason id.
        string url = _principal.Endpoint + "/" + "views" + "/" + "PlanReasonForms" + "/" + reason.Id.ToGuidString();
        SetXReport(new XReportUri(new Uri(url)));
    }

    XReportUri IWebBrowserDisplay.XReportUri => base.XReportUri;
}
