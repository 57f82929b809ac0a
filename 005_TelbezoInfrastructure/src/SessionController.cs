/*
 * Initializes the application modules once per controller, grouped by their session level. Level-0
 * modules are initialized at once and in parallel, and Init waits for them. Modules of any other
 * level are passed to RegisterAsync under their own level, with throwFailedException set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo;
using Telbezo.Infrastructure.Session;

namespace Telbezo.Infrastructure
{
    public class SessionController : SessionMediator<SessionLevel>, ISessionController
    {
        private bool _initialized = false;
        private IEnumerable<Lazy<IModule, ModuleMetadata>> _modules;

        public SessionController(IEnumerable<Lazy<IModule, ModuleMetadata>> modules)
        {
            _modules = modules;
        }

        public async Task Init()
        {
            if (_initialized) return;
            // The flag is set before any await, so a second call returns at once even while the
            // first is still running.
            _initialized = true;

            if (_modules != null)
            {
                foreach (var entry in _modules.Where(x => x.Metadata.Level != SessionLevel.level0)
                    .Select(x => new { Module = x.Value, Level = x.Metadata.Level }))
                    RegisterAsync(
                        () => entry.Module.InitializeAsync(),
                        entry.Level,
                        "Module " + entry.Module.GetType().Name,
                        throwFailedException: true);

                await Task.WhenAll(_modules.Where(x => x.Metadata.Level == SessionLevel.level0).Select(x => x.Value).Select(x => x.InitializeAsync()).ToList());
            }
        }
    }
}
