/*
 * Runs as an XReport command: it takes the id argument, builds a DelegationPdfQuery for it and has
 * the injected viewer load the result.
 */
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Forms.Delegations;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Module.Forms.Wpf.Delegations
{
    public class ShowDelegationCommand : IXReportCommand
    {
        private readonly IXReportPdfViewer _xReportPdfViewer;

        public ShowDelegationCommand(IXReportPdfViewer xReportPdfViewer)
        {
            _xReportPdfViewer = xReportPdfViewer;
        }

        /// <summary>
        /// Führt einen XReport-Befehl aus, der eine Delegation als PDF anzeigt.
        /// </summary>
        /// <param name="args">Zeichenkettendictionary mit der ID der Delegation.</param>
        public async Task ExecuteAsync(System.Collections.Generic.Dictionary<string, string> args)
        {
            // A missing "id" key yields Uid.Empty instead of an exception, while a present key
            // goes through Uid.Parse.
            var uid = args.TryGetValue("id", out var s) ? Uid.Parse(s) : Uid.Empty;
            // Nothing is loaded when the resulting uid is null.
            if (uid == null)
            {
                return;
            }
            
            var query = new DelegationPdfQuery { Id = uid };
            await _xReportPdfViewer.Load(query);
        }
    }
}
