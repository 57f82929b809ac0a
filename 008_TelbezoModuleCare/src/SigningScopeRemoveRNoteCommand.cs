/*
 * XReport command that asks the edit strategy to remove the RNote whose id is under "id". A
 * missing or non-GUID value becomes Guid.Empty and is passed on unchecked.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Infrastructure.XReport;
using Telbezo.Module.Care.RNotes;

namespace Telbezo.Module.Care
{
    public class SigningScopeRemoveRNoteCommand : IXReportCommand
    {
        private readonly RNoteEditStrategy _rNoteEditStrategy;

        public SigningScopeRemoveRNoteCommand(RNoteEditStrategy rNoteEditStrategy)
        {
            _rNoteEditStrategy = rNoteEditStrategy;
        }

        public async Task ExecuteAsync(Dictionary<string, string> args)
        {
            var id = args.TryGetValue("id", out var x) && Guid.TryParse(x, out var y) ? y : Guid.Empty;
            // Awaits the strategy's removal, so the command completes only after Remove returns.
            await _rNoteEditStrategy.Remove(id.ToUidEx());
        }
    }
}
