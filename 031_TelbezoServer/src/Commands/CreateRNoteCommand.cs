/*
 * Handles a report command by logging its own name at debug level and sending the browser to the
 * note-creation page of the subject named in the arguments.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Telbezo.Data;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Server.Commands
{
    public class CreateRNoteCommand : IXReportCommand
    {
        private NavigationManager _navigationManager;
        private ILogger<CreateRNoteCommand> _logger;

        public CreateRNoteCommand(NavigationManager navigationManager, ILogger<CreateRNoteCommand> logger)
        {
            _navigationManager = navigationManager;
            _logger = logger;
        }

        public Task ExecuteAsync(Dictionary<string, string> args)
        {
            _logger.LogDebug(nameof(CreateRNoteCommand));

            // Without a "subjectid" argument Uid.Empty goes into the route; a present id is handed
            // to Uid.Parse exactly as given.
            Data.Uid uid = args.TryGetValue("subjectid", out string? subid) ? Data.Uid.Parse(subid) : Data.Uid.Empty;

            _navigationManager.NavigateTo($"subject/{uid.ToGuidString()}/creaternote", false, false);

            return Task.CompletedTask;
        }

    }
}
