/*
 * XReport command that opens RNote creation for the subject given under "subjectid". A static
 * AsyncLock shared by all instances means a second call, made while a creation is still running,
 * is logged and dropped instead of queued.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telbezo.Utils;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Infrastructure.XReport;
using Telbezo.Module.Care.RNotes;

namespace Telbezo.Module.Care
{
    public class SigningScopeCreateRNoteCommand : IXReportCommand
    {
        private static readonly AsyncLock _rnoteLock = new();
        private readonly RNoteEditStrategy _rNoteEditStrategy;

        public SigningScopeCreateRNoteCommand(RNoteEditStrategy rNoteEditStrategy)
        {
            _rNoteEditStrategy = rNoteEditStrategy;
        }

        public async Task ExecuteAsync(Dictionary<string, string> args)
        {
            // Returns immediately rather than waiting for the running creation.
            if (_rnoteLock.IsLocked())
            {
                this.Log().Warn("CreateRNote is called twice!");
                return;
            }

            var subjectId = args.TryGetValue("subjectid", out var id) ? Uid.Parse(id) : Uid.Empty;
            // A missing key yields Uid.Empty and ends the command without action.
            if (subjectId.IsNullOrEmpty())
            {
                return;
            }

            // The lock is held until Create completes and is released when the handle is disposed.
            using var rnote = await _rnoteLock.LockAsync();
            await _rNoteEditStrategy.Create(subjectId);
        }
    }
}
