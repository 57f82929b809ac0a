using System.Threading.Tasks;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Administration
{
    /// <summary>
    /// The administration module as the shell starts it (registered for SessionLevel.Level6). Its
    /// screens, editors and navigation items come in through the Autofac modules, so there is
    /// nothing left to set up at start.
    /// </summary>
    public class AdministrationModule : IModule
    {
        public Task InitializeAsync() => Task.CompletedTask;
    }
}
