using Telbezo.Data.DataObject;

namespace Telbezo.Data.Care;

/// <summary>
/// The hand-written half of the PlanTasks message: a plan's tasks with their ids. A plan's id is a
/// base id, whose three-digit slot (characters 20 to 22 of the GUID string) reads "000"; the id of
/// its task number n carries n in that slot, so ToBaseID leads from a task back to its plan.
/// </summary>
public sealed partial class PlanTasks : IDataObject
{
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Plantask, null);

    public static bool IsBaseID(Uid id) => !id.IsNullOrEmpty() && id.ToGuidString()[20..23] == "000";

    /// <summary>
    /// The id with its slot set to "000"; null for a null or empty id.
    /// </summary>
    public static Uid ToBaseID(Uid id)
    {
        if (id.IsNullOrEmpty()) return null;
        var s = id.ToGuidString();
        return Guid.Parse($"{s[..20]}000{s[23..]}").ToUidEx();
    }

    /// <summary>
    /// The id of task <paramref name="nr"/> (1 to 999) of the plan <paramref name="planId"/>.
    /// </summary>
    public static Uid GetTaskGUID(Uid planId, int nr)
    {
        if (nr is < 1 or > 999) throw new InvalidOperationException($"PlanTasks.GetTaskGUID: Ungültige Nummer {nr}");
        var s = ToBaseID(planId)?.ToGuidString() ?? throw new InvalidOperationException("PlanTasks.GetTaskGUID: keine Plan-ID");
        return Guid.Parse($"{s[..20]}{nr:D3}{s[23..]}").ToUidEx();
    }

    /// <summary>
    /// The task number held in the id; 0 for a plan id or an empty id.
    /// </summary>
    public static int GetTaskNr(Uid id) => id.IsNullOrEmpty() ? 0 : int.Parse(id.ToGuidString()[20..23]);

    public bool IsEmpty() => Tasks.Count == 0;

    /// <summary>
    /// Adds a task under the next task number.
    /// </summary>
    public PlanTaskDefinition CreateTask(Uid standardTaskId, string keyword, string interval, string timing = null, LocalDate from = null, LocalDate to = null, string note = null, IDictionary<string, string> dataCollection = null)
    {
        var task = new PlanTaskDefinition
        {
            Id = ++TaskCount,
            StandardTaskId = standardTaskId,
            Keyword = keyword ?? string.Empty,
            Interval = interval ?? string.Empty,
            Timing = timing ?? string.Empty,
            From = from,
            To = to,
            Note = note ?? string.Empty,
        };
        if (dataCollection != null) task.DataCollection.Add(dataCollection);
        Tasks.Add(task);
        return task;
    }

    public void RemoveTask(int nr)
    {
        foreach (var task in Tasks.Where(x => x.Id == nr).ToArray())
            Tasks.Remove(task);
    }
}
