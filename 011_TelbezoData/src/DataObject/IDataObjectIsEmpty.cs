namespace Telbezo.Data.DataObject;

/// <summary>
/// A data object that says whether it holds nothing worth storing.
/// </summary>
public interface IDataObjectIsEmpty
{
    bool IsEmpty();
}
