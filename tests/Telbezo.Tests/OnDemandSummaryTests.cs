/*
 * Runs OnDemandDataFiller.Fill against a FakeEngine that answers only three query types. An
 * Autofac container registers two information providers under the names "name" and "standardtask",
 * and InformationProviderFactory resolves providers by name through it. The first query loads the
 * last-signed result for the branch. The subject and task ids in that result are then resolved to
 * texts. The checks confirm that a subject shared by two plan tasks is queried only once, that the
 * task title becomes a single keyword, that there is one row per subject text and that the journal
 * date becomes a DateTime.
 */
using Autofac;
using Microsoft.Extensions.Logging.Abstractions;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Standards;
using Telbezo.Data.Cqrs.Subjects;
using Telbezo.Data.Cqrs.Summaries;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Views.Components.Pages.Summaries;

namespace Telbezo.Tests;

public class OnDemandSummaryTests
{
    [Fact]
    public async Task Each_subject_and_task_is_named_once_and_the_task_rows_hold_the_subject_texts()
    {
        Uid branch = Uid.NewGuid(), subject = Uid.NewGuid(), task = Uid.NewGuid(), text1 = Uid.NewGuid(), text2 = Uid.NewGuid();
        // Both plan tasks share the same subject and standard task and differ only in
        // SubjectTextId, so any repeated name lookup or keyword would show up in the checks below.
        var result = new OnDemandLastSignedResult
        {
            PTasks =
            {
                new OnDemandPTask { SubjectId = subject, SubjectTextId = text1, StandardTaskId = task },
                new OnDemandPTask { SubjectId = subject, SubjectTextId = text2, StandardTaskId = task },
            },
            Journals = { new OnDemandJournal { SubjectId = subject, StandardTaskId = task, Date = new LocalDate(2026, 12, 1) } },
        };
        // Each query is answered by its type, and any other query gets an error container.
        var engine = new FakeEngine(q => q switch
        {
            OnDemandLastSignedQuery x => x.PackOne(result),
            SubjectNameQuery => MessageContainer.Pack([new IdWithText(subject, "Anna Berger")]),
            FindStandardTaskTitlesQuery => MessageContainer.Pack([new IdWithText(task, "Schmerzmittel")]),
            _ => MessageContainer.CreateError("unexpected"),
        });
        var builder = new ContainerBuilder();
        builder.RegisterInstance(engine).As<ICmdQryEngine>();
        // The factory's lookup passes the requested name straight to ResolveNamed, so these
        // registration names must be the ones the filler asks for.
        builder.RegisterType<SubjectNameProvider>().Named<IInformationProvider<string, Uid>>("name");
        builder.RegisterType<StandardTaskTitleProvider>().Named<IInformationProvider<string, Uid>>("standardtask");
        var c = builder.Build();
        var factory = new InformationProviderFactory(n => c.ResolveNamed<IInformationProvider<string, Uid>>(n), null!, null!, null!, null!);
        var page = new OnDemand { BranchId = branch.ToGuid() };

        await new OnDemandDataFiller(engine, factory, NullLogger<OnDemandDataFiller>.Instance).Fill(page);

        // Assert.Single also proves that the last-signed query ran exactly once.
        Assert.Equal(branch, Assert.Single(engine.Queries.OfType<OnDemandLastSignedQuery>()).BranchId);
        // There is a single name query carrying the subject id once, even though two plan tasks
        // reference it.
        Assert.Equal(new[] { subject }, Assert.Single(engine.Queries.OfType<SubjectNameQuery>()).Ids);
        Assert.Equal("Anna Berger", page.Subjects[subject.ToGuid()]);
        Assert.Equal("Schmerzmittel", Assert.Single(page.Keywords).Value);
        // The rows' PTaskId values are the two SubjectTextIds, in the order of the plan tasks.
        Assert.Equal(new[] { text1.ToGuid(), text2.ToGuid() }, page.DataPTs.Select(x => x.PTaskId));
        // The LocalDate 2026-12-01 of the journal comes out as a DateTime at midnight.
        Assert.Equal(new DateTime(2026, 12, 1), Assert.Single(page.DataJEs).Date);
    }
}
