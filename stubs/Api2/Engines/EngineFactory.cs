// Stand-in for api2: which engine answers which message (032 IServerEngineFactory).
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Data.Cqrs.References;
using Telbezo.Data.Cqrs.Session;
using Telbezo.Data.Cqrs.SubjectTexts;
using Api2.Store;

namespace Api2.Engines;

/// <summary>
/// The one place where the engines are registered: each with the commands and queries of its
/// group. A message no engine is registered for gets none ("No engine").
/// </summary>
public class EngineFactory : IServerEngineFactory
{
    private readonly Dictionary<Type, Func<TenantDbContext, IServerEngine>> _engines = new();

    public EngineFactory()
    {
        Register(c => new SessionEngine(c), typeof(CheckIsConnectedQuery));
        Register(c => new DataObjectsEngine(c),
            typeof(DataObjectManipulationsTransactionCommand), typeof(DataObjectQuery), typeof(SubjectTextsQuery),
            typeof(DataObjectByIdsQuery), typeof(DataObjectPreviousDateQuery));
        Register(c => new FormReferencesEngine(c),
            typeof(GetFormReferencesOfObjectIdQuery), typeof(GetFormReferencesOfReasonsQuery), typeof(GetFormReferencesOfFormTypeQuery),
            typeof(GetSubjectTextIdsOfFormReferenceQuery), typeof(GetSubjectTextIdsOfFormForManyReferenceQuery), typeof(GetDataObjectsOfFormReferenceQuery));
        Register(c => new DocumentsEngine(c), typeof(UploadDocumentPartCommand), typeof(GetImageQuery), typeof(GetSubjectTextImageQuery));
    }

    private void Register(Func<TenantDbContext, IServerEngine> create, params Type[] messages)
    {
        foreach (var message in messages) _engines.Add(message, create);
    }

    public IServerEngine? CreateForCommand<T>(IDbContext context, T cmd) where T : ICmd => Create(context, cmd);

    public IServerEngine? CreateForQuery<T>(IDbContext context, T query) where T : IQuery => Create(context, query);

    private IServerEngine? Create(IDbContext context, object message) =>
        context is TenantDbContext tenant && _engines.TryGetValue(message.GetType(), out var create) ? create(tenant) : null;
}
