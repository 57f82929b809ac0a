/*
 * Builds display state for one plan reason on a given date. SetPlanReason splits the reason's
 * markdown text into a title (Name) and body (Content). It selects the task sets and single tasks
 * valid on that date, wraps each task in a PlanTaskScope, applies optional grouping and sorts the
 * result. Forms and the edit flag are stored as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Telbezo.Common;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Forms;

namespace Telbezo.Data.Scopes;

public class PlanReasonScope
{
    private readonly ISystemClock _systemClock;

    public PlanReasonScope(ISystemClock systemClock)
    {
        this._systemClock = systemClock;
    }

    public Int32 ID { get; set; }
    public Uid? SubjectId { get; private set; }
    public Uid? PlanReasonId { get; private set; }
    public Int32 Sort { get; private set; }
    public String? Name { get; private set; }
    public String? Content { get; private set; }
    public String? TasksNotes { get; private set; }

    /// <summary>
    /// True only above 150 characters; null notes give false.
    /// </summary>
    public Boolean HasLongTasksNote => this.TasksNotes?.Length > 150;

    public LocalDate? Date { get; private set; }

    public PlanTaskScope[]? PlanTasks { get; private set; }
    public IFormVM[] Forms { get; private set; }
    public String? StdSystem { get; set; }

    public void SetPlanReason(LocalDate date, PlanReason reason, IEnumerable<PlanTasks> planTasks,
        PlanTasksGroups? planTasksGroups, IFormVM[]? forms, Boolean canEdit)
    {
        // Reset so that a reason without text leaves Name null and Content empty instead of the
        // previous reason's values.
        this.Name = null;
        this.Sort = 0;
        this.Content = String.Empty;

        this.Date = date;
        this.SubjectId = reason.SubjectId;
        this.PlanReasonId = reason.Id;
        this.Sort = reason.Sort;
        this.SetLeftRight(reason);
        this.SetTasks(planTasks, planTasksGroups);
        this.Forms = forms ?? Array.Empty<IFormVM>();
        this.CanEdit = canEdit;
    }

    public Boolean CanEdit { get; private set; }

    /// <summary>
    /// Content is set only when the scanner reports a split position above zero; e.g. split 12
    /// gives the text from index 12, trimmed. Otherwise Content stays empty.
    /// </summary>
    private void SetLeftRight(PlanReason p)
    {
        if (!String.IsNullOrEmpty(p.Text))
        {
            Int32? split;
            this.Name = MarkdownScanner.GetTitle(p.Text, out split);
            if (split.HasValue && split.Value > 0)
            {
                this.Content = p.Text.Substring(split.Value).Trim();
            }
        }
    }

    private void SetTasks(IEnumerable<PlanTasks> allTasks, PlanTasksGroups? planTasksGroups)
    {
        // Falls back to the clock's current date when no Date is set.
        LocalDate date = this.Date ?? this._systemClock.LdNow();

        // A task set matches when its Id equals the base id of this reason and it is still open on
        // the date (To null or not before it).
        PlanTasks[] thisTasks =
            allTasks.Where(x => Data.Care.PlanTasks.ToBaseID(this.PlanReasonId) == x.Id && (x.To >= date || x.To == null))
                .ToArray();
        // With no matching set, TasksNotes and PlanTasks are cleared.
        if (thisTasks.Length == 0)
        {
            this.TasksNotes = null;
            this.PlanTasks = null;
            return;
        }
        // Non-empty notes of all matching sets, one per line, trimmed.
        this.TasksNotes = String.Join(Environment.NewLine, thisTasks.Select(x => x.Note).Where(x => !String.IsNullOrEmpty(x))).Trim();

        // Inside each set, a task is kept when the date lies within its own From/To, where a null
        // bound is open. Its PTask gets a GUID built from the set id and task id and carries the
        // set's From/To.
        var scopes = thisTasks.SelectMany(x =>
                x.Tasks.Where(a => (a.From == null || a.From <= date) && (a.To == null || a.To >= date)).Select(xx =>
                    new PTask(Data.Care.PlanTasks.GetTaskGUID(x.Id, xx.Id), x.SubjectId, xx, x.From, x.To))).Select(x =>
                new PlanTaskScope(_systemClock, x))
            .ToList();
        // Grouping is applied to the list before it is ordered.
        planTasksGroups?.Apply(scopes);

        // Ordered by Sort, then Keyword. If every task is filtered out, this is an empty array,
        // while no matching set gives null.
        this.PlanTasks = scopes.OrderBy(x => x.Sort).ThenBy(x => x.Keyword)
            .ToArray();
    }
}
