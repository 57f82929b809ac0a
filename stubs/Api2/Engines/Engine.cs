// Stand-in for api2: the base of its engines (032 IServerEngine), one engine a message group.
using Google.Protobuf.Reflection;
using Telbezo.Data.Cqrs;
using Api2.Store;

namespace Api2.Engines;

/// <summary>
/// An engine answers the messages of its group from the tenant's store. What a group does not
/// answer gets the errors 011 CQEngineFactoryEngine gives where no engine is found.
/// </summary>
public abstract class Engine(TenantDbContext context) : IServerEngine
{
    protected TenantDbContext Context { get; } = context;

    public virtual Task<ICmdResult> ExecuteAsync(ICmd cmd) => Task.FromResult<ICmdResult>(CommandResult.CreateError("No Engine"));

    public virtual Task<IQueryResult> QueryAsync(IQuery query) => Task.FromResult<IQueryResult>(MessageContainer.CreateError("No engine"));

    /// <summary>
    /// The values packed one by one; the container names their message type also when there
    /// are none.
    /// </summary>
    protected static MessageContainer Answer<T>(IEnumerable<T> values, MessageDescriptor? type)
    {
        var container = MessageContainer.Pack(values);
        if (string.IsNullOrEmpty(container.TypeUrl) && type != null)
            container.TypeUrl = "type.googleapis.com/" + type.FullName;
        return container;
    }
}
