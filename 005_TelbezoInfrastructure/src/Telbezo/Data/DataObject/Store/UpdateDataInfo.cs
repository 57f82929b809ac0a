namespace Telbezo.Data.DataObject.Store;

/// <summary>
/// Published when a subject text changed on the server (UpdateDataInfoController), so open views
/// of that object can reload.
/// </summary>
public record UpdateDataInfo
{
    public Uid? SubjectTextId { get; init; }
    public Uid? SubjectId { get; init; }
    public long CurrentNr { get; init; }
    public LocalDate? Date { get; init; }
    public DataObjectInfo? DoInfo { get; init; }
}
