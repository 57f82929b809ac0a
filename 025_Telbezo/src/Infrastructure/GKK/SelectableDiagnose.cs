namespace Telbezo.Infrastructure.GKK;

/// <summary>
/// A diagnosis key (the entity) with its description, selectable for an order.
/// </summary>
public class SelectableDiagnose(string key, string description) : SelectableEntity<string>(key)
{
    public string Description { get; } = description;
}
