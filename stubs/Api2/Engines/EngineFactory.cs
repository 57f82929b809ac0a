// Stand-in for api2: which engine answers which message (032 IServerEngineFactory).
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Data.Cqrs.References;
using Telbezo.Data.Cqrs.Session;
using Telbezo.Data.Cqrs.SubjectTexts;
using Telbezo.Data.Cqrs.Care;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Data.Cqrs.Flags;
using Telbezo.Data.Cqrs.Identity;
using Telbezo.Data.Cqrs.Notes;
using Telbezo.Data.Cqrs.ReadConfirmation;
using Telbezo.Data.Cqrs.SubjectDatas;
using Telbezo.Data.Cqrs.SubjectGroups;
using Telbezo.Data.Cqrs.Subjects;
using Telbezo.Data.Cqrs.Vmgr;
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
        Register(c => new SigningEngine(c), typeof(Telbezo.Data.Cqrs.Care.GetSigningSubjectQuery), typeof(Telbezo.Data.Cqrs.Care.GetSigningSubjectCrashTestQuery),
            typeof(Telbezo.Data.Cqrs.Care.ClearSigningSubjectCacheCommand), typeof(Telbezo.Data.Cqrs.Care.GetAspEntryQuery),
            typeof(Telbezo.Data.Cqrs.Summaries.OnDemandLastSignedQuery));
        Register(c => new ReportsEngine(c), typeof(Telbezo.Data.Cqrs.RNotes.RNotesBySubjectIdQuery), typeof(Telbezo.Data.Cqrs.LvReports.LvReportQuery));
        Register(c => new StandardsEngine(c), typeof(Telbezo.Data.Cqrs.Standards.FindStdTasks), typeof(Telbezo.Data.Cqrs.Standards.FindStandardTasksForKeywordQuery),
            typeof(Telbezo.Data.Cqrs.Standards.FindAllStandardTitlesQuery), typeof(Telbezo.Data.Cqrs.Standards.FindStandardTaskTitlesQuery),
            typeof(Telbezo.Data.Cqrs.Standards.FindStandardTitlesQuery), typeof(Telbezo.Data.Cqrs.Standards.StdReasonLabelsQuery),
            typeof(Telbezo.Data.Cqrs.Labels.FindEntriesQuery));
        Register(c => new SettingsEngine(c), typeof(GetSettingsQuery), typeof(SetSettingsCommand));
        Register(c => new ServerEngine(c), typeof(Telbezo.Data.Cqrs.Server.ServerInfoQuery), typeof(Telbezo.Data.Cqrs.Server.RaiseExceptionCommand));
        Register(c => new SubjectsEngine(c),
            typeof(SubjectNameQuery), typeof(SubjectInitialQuery), typeof(SubjectTextInitialsQuery), typeof(SubjectBadgeQuery),
            typeof(SubjectLabelsQuery), typeof(SubjectAttributeQuery), typeof(SubjectDataUniquesQuery), typeof(TenantTypeQuery),
            typeof(BranchNameQuery), typeof(GroupsQuery), typeof(MySubjectSearchQuery), typeof(AccountQuery), typeof(FindSubjectGroupsOfSubjectsQuery));
        Register(c => new EngagementsEngine(c),
            typeof(SetSubjectEngagementCommand), typeof(MoveSubjectEngagementCommand), typeof(GetSubjectEngagementsOfSourceQuery),
            typeof(GetSubjectEngagementsQuery), typeof(GetEngagementsSubjectIdsQuery), typeof(GetSubjectDateInfoQuery), typeof(GetSubjectToursQuery));
        Register(c => new NotesEngine(c),
            typeof(GetMyNotesQuery), typeof(GetTagedNotesQuery), typeof(GetAtNotesQuery), typeof(GetNoteCommentsQuery),
            typeof(GetReadConfirmationsQuery), typeof(SetReadConfirmationsCommand), typeof(SetSubjectFlagCommand), typeof(IsFlagSetForSubject),
            typeof(SetSubjectTextFlagCommand), typeof(FindSubjectTextsWithFlag2), typeof(FindSubjectTextsWithFlag3));
        Register(c => new IdentityEngine(c), typeof(CheckPasswordQuery), typeof(KickIdentity));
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
