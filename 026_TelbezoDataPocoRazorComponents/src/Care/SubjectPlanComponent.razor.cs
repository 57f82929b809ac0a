/*
 * Renders a subject's care plan as a two-column grid from the lg breakpoint. Plan reasons are on
 * the left and their tasks on the right, under one header row of command buttons. On first init,
 * and whenever SubjectId or Date changes, it loads the injected PlansDataScope and then the
 * TasksDataScope, which is given the plan scope. Each command button and each per-reason edit
 * button appears only if the cascaded CanExecute approves it. The render is skipped until both
 * scopes exist and tasks have reasons.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data.Forms;
using Telbezo.Data.Poco.RazorComponents.Components;
using Telbezo.Data.Scopes;

namespace Telbezo.Data.Poco.RazorComponents.Care;

public class SubjectPlanComponent : ComponentBase
{
    [Parameter, EditorRequired] public Guid? SubjectId { get; set; }
    [Parameter] public DateTime? Date { get; set; }

    [Inject] PlansDataScope PlansDataScope { get; set; } = default!;
    [Inject] TasksDataScope TasksDataScope { get; set; } = default!;

    /// <summary>
    /// Without a cascaded value every check returns false, so no command or edit button is shown.
    /// </summary>
    [CascadingParameter] public CanExecuteContainer CanExecute { get; set; } = CanExecuteContainer.AlwaysFalse;
    [Parameter] public bool ShowDetails { get; set; }
    [Parameter] public bool ShowTasks { get; set; } = true;

    /// <summary>
    /// Builds the left header; "CreatePlan" is offered whenever permitted, "RemovePlan" only when
    /// at least one plan reason exists.
    /// </summary>
    private SectionHeaderScope HeaderModel()
    {
        var h = new SectionHeaderScope(string.Empty, "Planung / Begründung", string.Empty, false);
        if (PlansDataScope != null)
        {
            if (CanExecute.Invoke("CreatePlan", new CanExecuteContainer.Subject2(SubjectId)))
            {
                h = h.AddCommand(new SectionHeaderScope.Command("CreatePlan", "erstellen", [("subjectid", PlansDataScope?.SubjectId.ToGuidString())]));
            }

            if (PlansDataScope.PlanReasons.Length > 0 && CanExecute.Invoke("RemovePlan", new CanExecuteContainer.Subject2(SubjectId)))
            {
                h = h.AddCommand(new SectionHeaderScope.Command("RemovePlan", "löschen", [("subjectid", PlansDataScope?.SubjectId.ToGuidString())]));
            }
        }
        return h;
    }

    /// <summary>
    /// Builds the right header; both task commands require at least one plan reason, as well as
    /// permission.
    /// </summary>
    private SectionHeaderScope HeaderModelTasks()
    {
        var h = new SectionHeaderScope(string.Empty, "Maßnahmen", string.Empty, false);
        if (PlansDataScope != null && PlansDataScope.PlanReasons.Length > 0)
        {
            if (CanExecute.Invoke("EditTasks", new CanExecuteContainer.Subject2(SubjectId)))
            {
                h = h.AddCommand(new SectionHeaderScope.Command("EditTasks", "zuordnen", [("subjectid", PlansDataScope?.SubjectId.ToGuidString())]));
            }

            if (CanExecute.Invoke("SortPlans", new CanExecuteContainer.Subject2(SubjectId)))
            {
                h = h.AddCommand(new SectionHeaderScope.Command("SortPlans", "Sortierung ändern", [("subjectid", PlansDataScope?.SubjectId.ToGuidString())]));
            }
        }
        return h;
    }

    protected override async Task OnInitializedAsync()
    {
        // The loaded values are recorded before loading so the first OnParametersSetAsync after
        // init sees no change and does not load the scopes a second time.
        loadedSubjectId = SubjectId;
        loadedDate = Date;
        await LoadScopesAsync();
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Last SubjectId and Date the scopes were loaded for; compared in OnParametersSetAsync to
    /// detect a changed parameter.
    /// </summary>
    private Guid? loadedSubjectId;
    private DateTime? loadedDate;

    /// <summary>
    /// Reloads the scopes when the parent passes a different SubjectId or Date to this instance.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        if (SubjectId != loadedSubjectId || Date != loadedDate)
        {
            loadedSubjectId = SubjectId;
            loadedDate = Date;
            await LoadScopesAsync();
        }
        await base.OnParametersSetAsync();
    }

    private async Task LoadScopesAsync()
    {
        // With a null SubjectId nothing is loaded and the scopes keep whatever state they had.
        if (SubjectId != null)
        {
            var subjectId = SubjectId.ToUidEx();
            if (PlansDataScope != null)
            {
                // Plans load first because TasksDataScope receives the loaded PlansDataScope as
                // its input in the next step.
                await PlansDataScope.SetSubjectId(subjectId, Date.ToLocalDateEx());
            }
            if (TasksDataScope != null)
            {
                await TasksDataScope.SetSubjectId(subjectId, PlansDataScope);
            }
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing is drawn until the task scope has its reasons, so a partly loaded state never
        // renders.
        if (PlansDataScope == null || TasksDataScope?.Reasons == null)
        {
            return;
        }

        // Each reason adds two cells below, its reason cell and then its task cell, so with two
        // grid columns each reason and its tasks share one row after the header row.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "grid grid-cols-none lg:grid-cols-2");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "text-xl p-1 bg-gray-100 relative ");
        builder.OpenComponent<SectionHeader>(4);
        builder.AddComponentParameter(5, "Model", HeaderModel());
        builder.CloseComponent();
        builder.AddMarkupContent(6, "\r\n\r\n            ");
        // Client-side toggle for every details element on the page: if any is closed, all are
        // opened, otherwise all are closed.
        builder.AddMarkupContent(7, "<button class=\"btn btn-ghost absolute left-1/2 top-1/2 -translate-x-1/2 -translate-y-1/2\" onclick=\"\r\n                const d=document.querySelectorAll('details');\r\n                const o=[...d].some(x =>\r\n                !x.open);\r\n                d.forEach(x => x.open = o);\">\r\n                >\r\n            </button>");
        builder.CloseElement();
        builder.AddMarkupContent(8, "\r\n\r\n        ");

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "text-xl p-1 bg-gray-100");
        builder.OpenComponent<SectionHeader>(11);
        builder.AddComponentParameter(12, "Model", HeaderModelTasks());
        builder.CloseComponent();
        builder.CloseElement();

        foreach (var reason in PlansDataScope.PlanReasons)
        {
            // Reasons from the standard system that IsPdReason accepts get the reason background
            // tints in both branches below.
            var isPdReason = StdReasonSystems.IsPdReason(reason.StdSystem);

            builder.OpenElement(13, "div");
            // The element id is the reason's id as a Guid string, or no id when PlanReasonId is
            // null.
            builder.AddAttribute(14, "id", reason.PlanReasonId?.ToGuidString());
            builder.AddAttribute(15, "class", "p-1 " + (isPdReason ? "bg-reason-50" : ""));
            // A reason with content becomes a collapsible details block holding the content,
            // initially open when ShowDetails is set; one without content is a plain title row.
            if (!string.IsNullOrEmpty(reason.Content))
            {
                builder.OpenElement(16, "details");
                builder.AddAttribute(17, "open", ShowDetails);
                builder.OpenElement(18, "summary");
                builder.AddAttribute(19, "class", (isPdReason ? "bg-reason-200" : "") + " font-medium");
                builder.AddContent(20, reason.Name);
                // The edit button carries its command and the reason id as data attributes; the
                // rendered code wires no click handler to it.
                if (CanExecute.Invoke("EditReason", reason))
                {
                    builder.OpenElement(21, "button");
                    builder.AddAttribute(22, "class", "btn btn-primary btn-xs ml-1 float-right");
                    builder.AddAttribute(23, "data-commandid", "EditReason");
                    builder.AddAttribute(24, "data-id", reason.PlanReasonId);
                    builder.AddMarkupContent(25, "\r\n                                    ändern\r\n                                ");
                    builder.CloseElement();
                }
                builder.CloseElement();

                // Takes the first reason in PlanReasons whose PlanReasonId equals this reason's id
                // and passes it to SubjectPlanReasonComponent.
                var reasonScope = PlansDataScope.PlanReasons.FirstOrDefault(x => x.PlanReasonId.Equals(reason.PlanReasonId));
                builder.OpenComponent<SubjectPlanReasonComponent>(26);
                builder.AddComponentParameter(27, "PlanReasonScope", reasonScope);
                builder.CloseComponent();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "flex justify-between " + (isPdReason ? "bg-reason-200" : "") + " font-medium");
                builder.OpenElement(30, "div");
                builder.AddContent(31, reason.Name);
                builder.CloseElement();
                if (CanExecute.Invoke("EditReason", reason))
                {
                    builder.OpenElement(32, "button");
                    builder.AddAttribute(33, "class", "btn btn-primary btn-xs ml-1 float-right");
                    builder.AddAttribute(34, "data-commandid", "EditReason");
                    builder.AddAttribute(35, "data-id", reason.PlanReasonId);
                    builder.AddMarkupContent(36, "\r\n                                ändern\r\n                            ");
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();

            // Right-hand cell for this reason: optional free-text task notes followed by the tasks
            // list.
            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "p-1");
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "bg-task-50");
            if (!string.IsNullOrEmpty(reason.TasksNotes))
            {
                // Long notes are folded under a "Individuelles Vorgehen" summary; short ones are
                // shown directly as markdown.
                if (reason.HasLongTasksNote)
                {
                    builder.OpenElement(41, "details");
                    builder.AddAttribute(42, "open", ShowDetails);
                    builder.AddMarkupContent(43, "<summary>\r\n                                    Individuelles Vorgehen:\r\n                                </summary>\r\n\r\n                \r\n                                ");
                    builder.OpenElement(44, "div");
                    builder.AddAttribute(45, "class", "ml-2 pl-0.5 text-gray-900 text-sm font-normal border-l-2 border-gray-900");
                    builder.OpenComponent<MarkdownComponent>(46);
                    builder.AddComponentParameter(47, "Content", reason.TasksNotes);
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(48, "div");
                    builder.AddAttribute(49, "class", "ml-2 pl-0.5 text-gray-900 text-sm font-normal border-l-2 border-gray-900");
                    builder.OpenComponent<MarkdownComponent>(50);
                    builder.AddComponentParameter(51, "Content", reason.TasksNotes);
                    builder.CloseComponent();
                    builder.CloseElement();
                }
            }
            builder.OpenComponent<SubjectPlanTasksComponent>(52);
            // Tasks are looked up in TasksDataScope by this reason's id, so each row shows only
            // that reason's tasks.
            builder.AddComponentParameter(53, "PlanTaskScopes", TasksDataScope.GetTasksOfReason(reason.PlanReasonId));
            builder.AddComponentParameter(54, "ShowDetails", ShowDetails);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
