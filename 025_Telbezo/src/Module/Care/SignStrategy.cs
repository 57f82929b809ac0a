using Telbezo.Common.Interval;
using Telbezo.Data;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Care.SSR;
using Telbezo.Data.Services;
using Telbezo.Infrastructure.Care.Documentation;

namespace Telbezo.Module.Care;

/// <summary>
/// Signing of one client's day: Prepare fills the edit view model with the day's schedules and plan
/// tasks, Commit writes the messages the user made there through a new documentation unit of work.
/// </summary>
public class SignStrategy
{
    private readonly ISigningSubjectRepository _ssR;
    private readonly Func<IDocumentationUoW> _documentationUoWFactory;
    private readonly DataCollectorStandardsInitializer _dataCollectorStandardsInitializer;
    private readonly ITimingContextProvider? _timingContextProvider;

    public SignStrategy(ISigningSubjectRepository ssR, DocumentationEditViewModel editViewModel,
        Func<IDocumentationUoW> documentationUoWFactory, DataCollectorStandardsInitializer dataCollectorStandardsInitializer,
        ITimingContextProvider? timingContextProvider = null)
    {
        _ssR = ssR;
        EditViewModel = editViewModel;
        _documentationUoWFactory = documentationUoWFactory;
        _dataCollectorStandardsInitializer = dataCollectorStandardsInitializer;
        _timingContextProvider = timingContextProvider;
    }

    public DocumentationEditViewModel EditViewModel { get; }

    public async Task Prepare(Uid subjectId, LocalDate date)
    {
        var ss = await _ssR.GetAsync(subjectId, DateRange.WholeDay(date), o =>
        {
            o.Tokens = true;
            o.PTasks = true;
        });
        var timing = _timingContextProvider != null ? await _timingContextProvider.Get() : TimingContext.Default;
        var schedules = ss == null ? new List<SigningSchedule>() : new SigningScheduleBuilder(timing).GetSchedules(ss);
        var ptasks = ss?.PTasks.ToArray() ?? [];

        // The plan tasks' collections get the keys of their standard task (empty values) to fill in.
        await _dataCollectorStandardsInitializer.Initialize(
            ptasks.Select(x => (x.Definition.StandardTaskId, (IDictionary<string, string>)x.Definition.DataCollection)), false);

        await EditViewModel.Initialize(subjectId, date, schedules, ptasks);
    }

    /// <summary>
    /// False when there was nothing to write or the commit failed.
    /// </summary>
    public async Task<bool> Commit()
    {
        await EditViewModel.KickClose(false);
        var messages = EditViewModel.DocumentationMessages?.ToArray() ?? [];
        if (messages.Length == 0)
            return false;

        var uow = _documentationUoWFactory();
        await uow.ProcessMessages(messages);
        var result = await uow.DoE.CommitAsync();
        return result.IsSuccess;
    }
}
