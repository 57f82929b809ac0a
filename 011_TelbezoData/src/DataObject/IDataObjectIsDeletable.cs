namespace Telbezo.Data.DataObject;

/// <summary>
/// A data object that says whether it may be deleted now.
/// </summary>
public interface IDataObjectIsDeletable
{
    bool CanDelete();
}
