/*
 * Renders one plan reason: its markdown content, a FormComponent for each attached form, and
 * optionally a "Maßnahmen" block with the task notes and a SubjectPlanTasksComponent for the
 * reason's tasks. Nothing is rendered when PlanReasonScope is null or when the reason has neither
 * content nor anything that counts as tasks.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using Telbezo.Data.Forms;
using Telbezo.Data.Poco.RazorComponents.Components;
using Telbezo.Data.Scopes;

namespace Telbezo.Data.Poco.RazorComponents.Care
{
    public class SubjectPlanReasonComponent : ComponentBase
    {
        [Parameter, EditorRequired] public PlanReasonScope? PlanReasonScope { get; set; }
        [Parameter] public bool ShowTasks { get; set; }

        readonly Dictionary<int,(Type type,object vm,FormContext formContext)> _forms = [];

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (PlanReasonScope == null)
            {
                return;
            }

            var hasContent = !string.IsNullOrEmpty(PlanReasonScope.Content);
            // && binds tighter than ||, so non-empty TasksNotes makes hasTasks true even when
            // ShowTasks is false. Example: ShowTasks false, no content, notes "x": the outer div
            // is still rendered, but without the tasks block, because that block also requires
            // ShowTasks.
            var hasTasks = ShowTasks && PlanReasonScope.PlanTasks != null && PlanReasonScope.PlanTasks.Length != 0
                || !string.IsNullOrEmpty(PlanReasonScope.TasksNotes);
            if (!hasContent && !hasTasks)
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "p-1 " + (StdReasonSystems.IsPdReason(PlanReasonScope.StdSystem) ? "bg-reason-50" : ""));
            // The id is set to PlanReasonId as given, not converted to a Guid string.
            builder.AddAttribute(2, "id", PlanReasonScope.PlanReasonId);

            if (hasContent)
            {
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "break-words");
                builder.OpenComponent<MarkdownComponent>(5);
                builder.AddComponentParameter(6, "Content", PlanReasonScope.Content);
                builder.CloseComponent();
                builder.CloseElement();
            }

            // Each form view model is rendered by FormComponent in array order; a null or empty
            // Forms array adds nothing.
            if (PlanReasonScope.Forms != null && PlanReasonScope.Forms.Length != 0)
            {
                foreach (IFormVM form in PlanReasonScope.Forms)
                {
                    builder.OpenComponent<FormComponent>(7);
                    builder.AddComponentParameter(8, "VM", form);
                    builder.CloseComponent();
                }
            }

            if (hasTasks && ShowTasks)
            {
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "bg-task-50");
                builder.AddMarkupContent(11, "<h2>Maßnahmen</h2>");
                if (!string.IsNullOrEmpty(PlanReasonScope.TasksNotes))
                {
                    builder.OpenElement(12, "p");
                    // Here the task notes are shown as plain paragraph text, not as markdown.
                    builder.AddContent(13, PlanReasonScope.TasksNotes);
                    builder.CloseElement();
                }
                // The tasks list is skipped when there are no tasks, so a reason with only notes
                // shows the heading and the paragraph.
                if (PlanReasonScope.PlanTasks != null && PlanReasonScope.PlanTasks.Length > 0)
                {
                    builder.OpenComponent<SubjectPlanTasksComponent>(15);
                    builder.AddComponentParameter(16, "PlanTaskScopes", PlanReasonScope.PlanTasks);
                    builder.CloseComponent();
                }
                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }
}
