/*
 * Runs the information providers against FakeEngine, which answers each query with a canned
 * MessageContainer and logs it so the tests can count and inspect the queries. Factory wires the
 * named providers and InformationProviderFactory in Autofac. The tests cover batching, falling
 * back from initials to names, caching of successes but not of errors, one-time loading of the
 * group and title lists, and the tenant type default.
 */
using Autofac;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Standards;
using Telbezo.Data.Cqrs.Subjects;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Tests;

/// <summary>Answers each query type from a table and records the queries it got (also for OnDemandSummaryTests).</summary>
internal sealed class FakeEngine(Func<IQuery, IQueryResult> answer) : ICmdQryEngine
{
    /// <summary>
    /// Queries are appended in arrival order, so a test can read the last one with [^1] and count
    /// the total.
    /// </summary>
    public List<IQuery> Queries { get; } = [];
    public Task<ICmdResult> ExecuteAsync(ICmd cmd) => Task.FromResult<ICmdResult>(CommandResult.CreateSuccess());

    public Task<IQueryResult> QueryAsync(IQuery query)
    {
        Queries.Add(query);
        return Task.FromResult(answer(query));
    }
}

public class InformationProviderTests
{
    private static readonly Uid A = Uid.NewGuid(), B = Uid.NewGuid(), C = Uid.NewGuid();

    private static MessageContainer Texts(params (Uid Id, string Value)[] values) =>
        MessageContainer.Pack(values.Select(x => new IdWithText(x.Id, x.Value)));

    /// <summary>The named providers and the factory, registered as the web programs register them.</summary>
    private static IInformationProviderFactory Factory(ICmdQryEngine engine)
    {
        var builder = new ContainerBuilder();
        builder.RegisterInstance(engine).As<ICmdQryEngine>();
        builder.RegisterType<SubjectNameProvider>().Named<IInformationProvider<string, Uid>>("name").InstancePerLifetimeScope();
        builder.RegisterType<SubjectInitialProvider>().Named<IInformationProvider<string, Uid>>("initial").InstancePerLifetimeScope();
        builder.RegisterType<GroupInfoProvider>().Named<IInformationProvider<GroupInfo, Uid>>("groups").InstancePerLifetimeScope();
        builder.RegisterType<GroupClientInfoProvider>().Named<IInformationProvider<GroupInfo, Uid>>("groupClient").InstancePerLifetimeScope();
        builder.RegisterType<StandardReasonTitleProvider>().Named<IInformationProvider<string, Uid>>("standardreason").InstancePerLifetimeScope();
        // The factory gets one resolver per value type, each resolving by name; the long, Address
        // and LocalDate resolvers have no named registration in this container.
        builder.Register<IInformationProviderFactory>(ctx =>
        {
            var c = ctx.Resolve<IComponentContext>();
            return new InformationProviderFactory(
                n => c.ResolveNamed<IInformationProvider<string, Uid>>(n),
                n => c.ResolveNamed<IInformationProvider<long, Uid>>(n),
                n => c.ResolveNamed<IInformationProvider<Telbezo.Data.Adm.Address, Uid>>(n),
                n => c.ResolveNamed<IInformationProvider<GroupInfo, Uid>>(n),
                n => c.ResolveNamed<IInformationProvider<LocalDate, Uid>>(n));
        }).InstancePerLifetimeScope();
        // All providers are InstancePerLifetimeScope, so within this one scope each named provider
        // is a single instance.
        return builder.Build().BeginLifetimeScope().Resolve<IInformationProviderFactory>();
    }

    [Fact]
    public async Task Initials_are_fetched_in_one_batch_and_fall_back_to_the_name()
    {
        var engine = new FakeEngine(q => q switch
        {
            SubjectInitialQuery => Texts((A, "AB"), (B, "")),
            SubjectNameQuery => Texts((B, "Anna"), (C, "X")),
            _ => MessageContainer.CreateError("unexpected"),
        });
        var initials = Factory(engine).OfInitial();

        // Catch asks for the initials of all three ids in one query. B's empty initial and C's
        // missing one lead to a single name query for just those two ids.
        await initials.Catch([A, B, C]);

        Assert.Equal("AB", initials.GetSync(A));
        // B's empty initial is built from its name "Anna", while C, absent from the initial reply,
        // ends up as "_??".
        Assert.Equal("An?", initials.GetSync(B));
        Assert.Equal("_??", initials.GetSync(C));
        var nameQuery = Assert.Single(engine.Queries.OfType<SubjectNameQuery>());
        Assert.Equal(new[] { B, C }, nameQuery.Ids);

        // Cached now: no further query, also not through GetAsync.
        Assert.Equal("AB", await initials.GetAsync(A));
        Assert.Equal(2, engine.Queries.Count);
    }

    [Fact]
    public async Task Only_the_missing_ids_are_queried_and_errors_are_not_cached()
    {
        var fail = true;
        var engine = new FakeEngine(q => fail
            ? MessageContainer.CreateError("offline")
            : Texts(((SubjectNameQuery)q).Ids.Select(x => (x, x == A ? "Anna" : "Bert")).ToArray()));
        var names = Factory(engine).OfName();

        // While the engine reports an error, GetAsync returns null and nothing is cached, so the
        // next call queries again.
        Assert.Null(await names.GetAsync(A));
        fail = false;
        Assert.Equal("Anna", await names.GetAsync(A));
        await names.Catch([A, B]);

        Assert.Equal("Bert", names.GetSync(B));
        // A is already cached, so Catch asks only for B; the three queries are the failed one, the
        // one for A and this one.
        Assert.Equal(new[] { B }, ((SubjectNameQuery)engine.Queries[^1]).Ids);
        Assert.Equal(3, engine.Queries.Count);
    }

    [Fact]
    public async Task Client_groups_and_standard_reason_titles_are_loaded_once()
    {
        var engine = new FakeEngine(q => q is FindAllStandardTitlesQuery ? Texts((A, "Mobilität"), (B, "Ernährung")) : MessageContainer.Pack(new[]
        {
            new IdWithGroupInfo(A, new GroupInfo { Id = A, Name = "Tour 1", SubjectAttribute = SubjectAttribute.ClientGroup }),
            new IdWithGroupInfo(B, new GroupInfo { Id = B, Name = "Team", SubjectAttribute = SubjectAttribute.EmployeeGroup }),
        }));
        var factory = Factory(engine);

        // OfClientGroups keeps only the ClientGroup entries, so just Tour 1 is left of the two.
        var clientGroups = await factory.OfClientGroups().GetAll();
        var all = await factory.OfGroups().GetAll();
        var titles = factory.OfStandardReason();
        await titles.GetAll();

        Assert.Equal("Tour 1", Assert.Single(clientGroups).Value.Name);
        Assert.Equal(2, all.Count());
        Assert.Equal(2, (await titles.GetAll()).Count());
        Assert.Equal("Ernährung", titles.GetSync(B));
        // Both group providers are served by one GroupsQuery for SubjectAttribute.Group, and the
        // titles are fetched only once despite two GetAll calls.
        Assert.Equal(SubjectAttribute.Group, Assert.Single(engine.Queries.OfType<GroupsQuery>()).SubjectAttribute);
        Assert.Single(engine.Queries.OfType<FindAllStandardTitlesQuery>());
    }

    [Fact]
    public async Task Tenant_type_defaults_to_one_when_the_reply_has_no_id()
    {
        // For B the reply carries Uid.Empty instead of B, so its number 7 is not used and the
        // provider answers 1.
        var engine = new FakeEngine(q => ((TenantTypeQuery)q).Id == A
            ? MessageContainer.Pack([new IdWithNumber(A, 3)])
            : MessageContainer.Pack([new IdWithNumber(Uid.Empty, 7)]));
        var tenantType = new TenantTypeProvider(engine);

        Assert.Equal(3, await tenantType.GetAsync(A));
        Assert.Equal(1, await tenantType.GetAsync(B));
    }
}
