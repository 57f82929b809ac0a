namespace Telbezo.Data.DataObject;

/// <summary>
/// Names the stored data object types that a data layer knows.
/// </summary>
public interface IDataObjectTypeRegistry
{
    IEnumerable<Type> Resolve();
}
