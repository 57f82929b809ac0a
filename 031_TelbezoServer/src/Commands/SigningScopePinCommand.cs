/*
 * Toggles the pinned-RNote flag on one subject text. It parses "id" as the subject text, queries
 * that text's current PinnedRNote value and writes the opposite value with
 * SetSubjectTextFlagCommand. It then clears the signing cache for the subject given by
 * "subjectid". Whether or not an id was given, it ends by fully reloading the current page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Care;
using Telbezo.Data.Cqrs.Flags;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Server.Commands
{
    [Obsolete("wird vielleicht auch durch htmx-Aufruf ersetzt?")]
    public class SigningScopePinCommand : IXReportCommand
    {
        private readonly ICmdQryEngine cmdQryEngine;
        private readonly NavigationManager navigationManager;

        public SigningScopePinCommand(ICmdQryEngine cmdQryEngine, NavigationManager navigationManager)
        {
            this.cmdQryEngine = cmdQryEngine;
            this.navigationManager = navigationManager;
        }

        public async Task ExecuteAsync(Dictionary<string, string> args)
        {
            // A missing key or a value that is not a GUID falls back to Guid.Empty.
            var g = args.TryGetValue("id", out var textId)
                    && Guid.TryParse(textId, out var subjectTextGuid)
                ? subjectTextGuid
                : Guid.Empty;
            var subjectTextId = g.ToUidEx();

            // Without a usable subject text id, the flag and cache steps are skipped and only the
            // reload runs.
            if (!subjectTextId.IsNullOrEmpty())
            {
                var find = new FindSubjectTextsWithFlag3
                {
                    Flag = SubjectTextFlagNames.PinnedRNote
                };
                // The query is limited to this single subject text.
                find.SubjectTextIds.Add(subjectTextId);

                var x = await cmdQryEngine.QueryEx(find);
                // FirstOrDefault returns 0 when no row matches, so a text that never had the flag
                // counts as unpinned.
                var result = x.Where(x => x.Id == subjectTextId).Select(x => x.Value).FirstOrDefault();

                var cmd = new SetSubjectTextFlagCommand { SubjectTextId = subjectTextId };
                // Toggle rule: a current value of 0 writes 1, which pins the text, and any other
                // value, such as 1, writes 0.
                cmd.Flags.Add(new SubjectTextValueFlag
                {
                    Name = SubjectTextFlagNames.PinnedRNote,
                    Value = result == 0 ? 1 : 0
                });
                await cmdQryEngine.ExecuteAsync(cmd);

                // The subject id is parsed the same way, falling back to Guid.Empty.
                var g2 = args.TryGetValue("subjectid", out var subjectId) && Guid.TryParse(subjectId, out var subjectGuid)
                    ? subjectGuid
                    : Guid.Empty;
                var uid = g2.ToUidEx();
                // Cache clearing runs after the flag command, so it happens only once the new pin
                // value has been stored.
                if (!subjectTextId.IsNullOrEmpty())
                {
                    // muss wegen pin nicht mehr extendiert werden
                    await cmdQryEngine.ExecuteAsync(new ClearSigningSubjectCacheCommand
                    {
                        SubjectId = uid
                    });
                }
            }

            // Forces a full reload of the current URI so the page shows the new pin state.
            navigationManager.NavigateTo(navigationManager.Uri, true);
        }
    }
}
