namespace Telbezo.Data.Cqrs
{
    /// <summary>
    /// A command: a message that changes data; ICmdQryEngine.ExecuteAsync runs it.
    /// </summary>
    public interface ICmd
    {
    }
}
