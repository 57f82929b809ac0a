namespace Telbezo.Data.Care;

/// <summary>
/// The hand-written half of PlanTasksGroupsEntry: a plan group is edited like a task definition,
/// its name standing for the keyword. It has no note, sort, standard task or data of its own.
/// </summary>
public sealed partial class PlanTasksGroupsEntry : IPlanTaskDefinitionEditable
{
    string IPlanTaskDefinitionEditable.Keyword { get => Name; set => Name = value ?? string.Empty; }

    string IPlanTaskDefinition.Keyword => Name;

    string IPlanTaskDefinitionEditable.Note { get => string.Empty; set { } }

    string IPlanTaskDefinition.Note => string.Empty;

    int IPlanTaskDefinitionEditable.Sort { get => 0; set { } }

    int IPlanTaskDefinition.Sort => 0;

    Uid IPlanTaskDefinition.StandardTaskId => null;

    IDictionary<string, string> IPlanTaskDefinition.DataCollection => new Dictionary<string, string>();
}
