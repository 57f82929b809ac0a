using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telbezo.Infrastructure.Busy;

namespace Telbezo.Infrastructure.XReport
{
    /// <summary>
    /// Looks report commands up through the given resolver (null for an unknown name). With a busy
    /// controller, a found command runs under a busy dialog.
    /// </summary>
    public class XReportCommandProvider : IXReportCommandProvider
    {
        private readonly IIsBusyController? _busyController;
        private readonly Func<string, IXReportCommand?> _resolver;

        public XReportCommandProvider(IIsBusyController? busyController, Func<string, IXReportCommand?> resolver)
        {
            _busyController = busyController;
            _resolver = resolver;
        }

        public IXReportCommand Resolve(string name)
        {
            var command = _resolver(name);
            return command == null || _busyController == null ? command! : new BusyCommand(_busyController, command);
        }

        private sealed class BusyCommand(IIsBusyController busyController, IXReportCommand command) : IXReportCommand
        {
            public async Task ExecuteAsync(Dictionary<string, string> args)
            {
                using var _ = busyController.Start();
                await command.ExecuteAsync(args);
            }
        }
    }
}
