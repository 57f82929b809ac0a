namespace Telbezo.Data.DataObject.Cache
{
    /// <summary>
    /// What a unit of work holds for a data object.
    /// </summary>
    public enum EntityState
    {
        Unchanged = 0,
        Added = 1,
        Modified = 2,
        Deleted = 3,
    }
}
