using System.Net.Http.Headers;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.Read;
using Telbezo.Module.Data.CmdQueryEngine;
using Name = Telbezo.Data.Adm.Name;

namespace Telbezo.Tests;

public class Api2Tests
{
    private static readonly Uid Client = Uid.Parse("7e1a0000-0000-4000-8000-0000000000c1");
    private static readonly Uid Employee = Uid.Parse("7e1a0000-0000-4000-8000-0000000000e1");

    /// <summary>
    /// The stand-in as Api2Host starts it: no token, no answer; then signed in, data objects
    /// through Telbezo.Common's own client code.
    /// </summary>
    [Fact]
    public async Task Data_objects_go_through_the_clients_own_code_and_are_stored_as_versions()
    {
        var (app, client, http, token) = await Api2Host.Start(signedIn: false);
        await using var _ = app;

        Assert.Equal($"{CmdQryHttpClient.FailedConnectionError} Unauthorized", (await client.QueryAsync(new DataObjectChangedDateQuery())).ErrorMessage);

        http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        // A query the programs never send has no engine.
        Assert.Equal("No engine", (await client.QueryAsync(new DataObjectChangedDateQuery())).ErrorMessage);

        // The demo client as the data file stored it, then changed by the signed-in employee.
        var access = new DataObjectAccess(client);
        var name = await access.GetReadOnlyDataObjectBySubjectId<Name>(Client);
        Assert.Equal("Gruber", name.Name1);
        name.Name1 = "Gruber-Hofer";
        Assert.Equal("", (await client.UpdateData(name)).ErrorMessage);
        Assert.True((await client.UpdateData(name)).IsSuccess);
        Assert.Equal("Gruber-Hofer", (await access.GetReadOnlyDataObjectById<Name>(name.Id)).Name1);
        var versions = ((SubjectText)await access.GetDataObjectHistoryRepository<Name>().GetDataObject(Client)).SubjectTextValues;
        Assert.Equal([0, 1], versions.Select(x => x.Nr));
        Assert.Equal(Employee, versions[1].EntryById);

        // All or nothing: a change without id fails the whole transaction.
        name.Name1 = "Lost";
        var failed = await client.ExecuteAsync(new DataObjectManipulationsTransactionCommand(
            DataObjectChangeCommand.Create(name), DataObjectChangeCommand.Create(new Address { SubjectId = Client })));
        Assert.False(failed.IsSuccess);
        Assert.Equal("Gruber-Hofer", (await access.GetReadOnlyDataObjectBySubjectId<Name>(Client)).Name1);
        await app.StopAsync();
    }
}
