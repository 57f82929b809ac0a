/*
 * Builds the process-wide Serilog logger from app settings, then adds debug output, Exceptionless
 * and Sentry sinks depending on the arguments and machine, and assigns it to Log.Logger. When an
 * Exceptionless key survives the debug check, the Exceptionless client also gets exit and
 * unhandled-exception handlers, plus a per-event hook that tags each submission with the current
 * user name and tenant.
 */
using System;
using System.Collections.Specialized;
using System.Security.Principal;
using System.Threading.Tasks;
using Exceptionless;
using Exceptionless.Extensions;

using Serilog;
using Telbezo.Common;
using Telbezo.Common.Composition;
using Telbezo.Common.Configuration;
using Telbezo.Common.Session;
using Telbezo.Utils.Logging;

namespace Telbezo.Infrastructure.Logging
{
    public static class LoggingHelper
    {
        public static void Config(string sentryDsn, string exceptionlessApiKey, string project,
                                  NameValueCollection values = null, bool forceDebug = false)
        {
            var loggerConfiguration = new LoggerConfiguration()
                .ReadFrom.AppSettings();

            // Either forceDebug or a match on one of the two listed machine names lowers the
            // minimum level to Debug and adds the debug-output sink.
            if (forceDebug || Environment.MachineName == "dev-machine-1.example" || Environment.MachineName=="dev-machine-2.example")
            {
                loggerConfiguration = loggerConfiguration.MinimumLevel.Debug();
                loggerConfiguration = loggerConfiguration.WriteTo.Debug(
                    outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}");

                // Clearing the key makes the check below skip all Exceptionless setup, so debug
                // runs send nothing there.
                exceptionlessApiKey = string.Empty;
            }

            loggerConfiguration.ConfigureFeature();

            if (!string.IsNullOrEmpty(exceptionlessApiKey))
            {
                loggerConfiguration = loggerConfiguration.ConfigureExceptionless(exceptionlessApiKey);
                SetupExceptionless(exceptionlessApiKey, project);
            }

            // This handler is attached on every call to Config.
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

            // Sentry gets Warning and above as events, while Debug and above are kept only as
            // breadcrumbs attached to those events.
            loggerConfiguration = loggerConfiguration.WriteTo.Sentry(o =>
                {
                    o.Dsn = sentryDsn;
                    o.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Debug;
                    o.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                });

            // The logger replaces Log.Logger only after every sink is added, so anything logged
            // earlier goes to the previous logger.
            Log.Logger = loggerConfiguration.CreateLogger();
        }

        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            typeof(LoggingHelper).Log().Error(e.Exception);
        }

        private static void SetupExceptionless(string apiKey, string project)
        {
            ExceptionlessClient.Default.RegisterOnProcessExitHandler();
            ExceptionlessClient.Default.RegisterAppDomainUnhandledExceptionHandler();
            ExceptionlessClient.Default.RegisterTaskSchedulerUnobservedTaskExceptionHandler();

            // A null or empty project leaves DefaultData unchanged.
            if (!string.IsNullOrEmpty(project))
            {
                ExceptionlessClient.Default.Configuration.DefaultData["Project"] = project;
            }

            // The authentication context is resolved when each event is submitted, so the
            // composition provider must be available by then.
            ExceptionlessClient.Default.SubmittingEvent += (s, e) =>
                {
                    var authenticationContext = TdAppContext.Instance.Get<ICompositionProvider>()
                        .GetInstance<IAuthenticationContext>();
                    ITelbezoPrincipal principal = null;
                    try
                    {
                        // Any failure is swallowed and leaves principal null, so the event is
                        // submitted without user tags.
                        principal = authenticationContext.GetPrincipal().Result;
                    }
                    catch
                    {
                        // ignored
                    }
                    
                    // For example, name "user1" and tenant "t1" add two tags, while an empty name
                    // adds only "t1".
                    if (principal?.Identity != null)
                    {
                        if (!string.IsNullOrEmpty(((IIdentity)principal.Identity).Name))
                            e.Event.Tags.Add(((IIdentity)principal.Identity).Name);
                        if (!string.IsNullOrEmpty(principal.Tenant))
                            e.Event.Tags.Add(principal.Tenant);
                    }
                };
        }
    }
}
