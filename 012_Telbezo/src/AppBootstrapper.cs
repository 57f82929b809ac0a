/*
 * Starts the application through a shared bootstrapper base with the shell interface as its root.
 * It adds one WPF text-layout switch and the forms setup for Caliburn, and it lets
 * CompositionHelper pick the assemblies to scan. It also registers a logger factory built on
 * Serilog's global logger.
 */
using Caliburn.Micro;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Extensions.Logging;

namespace Telbezo;
public class AppBootstrapper : Telbezo.Infrastructure.BootstrapperBase<Telbezo.Infrastructure.IShell>
{
        protected override void Configure()
        {
                base.Configure();
                // The switch is set after base.Configure and before the forms setup runs.
                AppContext.SetSwitch("Switch.System.Windows.Controls.DoNotAugmentWordBreakingUsingSpeller",true);
                Module.Forms.Wpf.FormsHelper.InitCaliburn();
        }

        /// <summary>
        /// Distinct drops repeats when two marker types listed in CompositionHelper live in the
        /// same assembly.
        /// </summary>
        protected override IEnumerable<System.Reflection.Assembly> SelectAssemblies()
                => CompositionHelper.GetAssemblies().Distinct();

        protected override IEnumerable<System.Reflection.Assembly> SelectCompositionAssemblies()
                => CompositionHelper.GetAssemblies().Distinct();

        protected override void ConfigureServices(IServiceCollection services)
        {
                // The factory wraps Log.Logger as it stands at this moment, so Serilog must
                // already be set up.
                var logFactory = new LoggerFactory().AddSerilog(Log.Logger);
                // AddLogging below only adds an ILoggerFactory when none is registered yet, so
                // this one is kept.
                services.AddSingleton<ILoggerFactory>(logFactory);
                services.AddLogging();
                services.AddMemoryCache(options => { });
                base.ConfigureServices(services);
        }
}
