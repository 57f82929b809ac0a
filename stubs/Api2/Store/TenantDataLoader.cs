// Stand-in for api2: the data a tenant starts from (its data file).
using System.Text.Json;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject;
using Telbezo.Data.Standards;
using Api2.Engines;

namespace Api2.Store;

/// <summary>
/// Reads a tenant's data file into its store when the store holds nothing yet. The file is a JSON
/// object (comments allowed): "dataObjects", data objects in protobuf JSON as Any ("@type" names the message),
/// stored through one DataObjectManipulationsTransactionCommand as a client stores them;
/// "stdTasks" and "stdReasons", the standards catalogue (StdTask, StdReason in protobuf JSON).
/// </summary>
public class TenantDataLoader(TenantDbContextProvider provider, EngineFactory factory, Api2Settings settings, string contentRoot)
{
    private static readonly JsonParser Parser = new(JsonParser.Settings.Default.WithTypeRegistry(MessageTypes.Registry));

    public async Task LoadAll()
    {
        foreach (var tenant in provider.Tenants)
        {
            var file = settings.Tenants[tenant].DataFile;
            if (string.IsNullOrEmpty(file)) continue;
            using var store = provider.Open(tenant, null)!;
            if (!store.SubjectTexts.IsEmpty()) continue;
            await Load(store, Path.Combine(contentRoot, file));
        }
    }

    private async Task Load(TenantDbContext store, string file)
    {
        using var json = JsonDocument.Parse(await File.ReadAllTextAsync(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
        var command = new DataObjectManipulationsTransactionCommand(Elements(json, "dataObjects")
            .Select(x => MessageTypes.Unpack(Parser.Parse<Any>(x)) as IDataObject
                         ?? throw new InvalidDataException($"{file}: not a data object: {x}"))
            .Select(DataObjectChangeCommand.Create).ToArray());
        var result = await new CQEngineFactoryEngine(store, factory).ExecuteAsync(command);
        if (!result.IsSuccess) throw new InvalidDataException($"{file}: {result.ErrorMessage}");

        foreach (var task in Elements(json, "stdTasks").Select(StdTask.Parser.ParseJson))
            store.SubjectTexts.SaveStandard("std_task", task.Id, task.Keyword, task);
        foreach (var reason in Elements(json, "stdReasons").Select(StdReason.Parser.ParseJson))
            store.SubjectTexts.SaveStandard("std_reason", reason.Id, reason.Keyword, reason);
    }

    private static IEnumerable<string> Elements(JsonDocument json, string name) =>
        json.RootElement.TryGetProperty(name, out var list) ? list.EnumerateArray().Select(x => x.GetRawText()) : [];
}
