/*
 * Report command that edits one data object of type T for the subject named in the command
 * arguments. It commits the unit of work's edit context when the edit strategy reports a change
 * and rolls it back otherwise.
 */
using Microsoft.Extensions.Logging;
using Telbezo.Common;
using Telbezo.Common.Configuration;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.DataObject;
using Telbezo.Data.Services;
using Telbezo.Data.UnitOfWork;

namespace Telbezo.Infrastructure.XReport;

public class ScopeEditCommand<T> : IXReportCommand
    where T : IDataObject
{
    private readonly IUnitOfWorkManager uowManager;

    private readonly IEditDataObjectStrategy editDataObjectStrategy;

    public ScopeEditCommand(IUnitOfWorkManager uowManager, IEditDataObjectStrategy editDataObjectStrategy)
    {
        this.uowManager = uowManager;
        this.editDataObjectStrategy = editDataObjectStrategy;
    }

    async Task IXReportCommand.ExecuteAsync(Dictionary<string, string> args)
    {
        // The key is matched ignoring case. A missing key yields null, while an unparsable value
        // yields Uid.Empty.
        Uid subjectId = args.Where(x => string.Equals(x.Key, "subjectId", StringComparison.OrdinalIgnoreCase)).Select(x =>
        {
                return Uid.TryParse(x.Value, out Uid x2) ? x2 : Uid.Empty;
        }).FirstOrDefault();
        // Only a missing key skips the edit; an Empty id from a bad value still goes to Edit.
        if (subjectId != null)
        {
            await Edit(subjectId);
        }
    }

    private async Task Edit(Uid subjectId)
    {
        IUnitOfWork uow = uowManager.GetUoW();
        // The data-object info comes from the generic type argument, so one command class serves
        // every editable type.
        var doInfo = DataObjectInfo.FromType(typeof(T));
        bool edited = await editDataObjectStrategy.Edit(uow, subjectId, doInfo);
        if (edited)
        {
            await uow.DoE.CommitAsync();
        }
        else
        {
            uow.DoE.Rollback();
        }
    }
}
