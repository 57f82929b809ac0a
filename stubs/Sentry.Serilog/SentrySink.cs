// Stand-in for Sentry.Serilog: WriteTo.Sentry(...) initialises the Sentry SDK (when a Dsn is given)
// and hands events at or above MinimumEventLevel to SentrySdk.CaptureMessage/CaptureException, and
// those at or above MinimumBreadcrumbLevel to SentrySdk.AddBreadcrumb.
using Sentry;
using Sentry.Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    public class SentrySerilogOptions : SentryOptions
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; } = LogEventLevel.Information;
        public LogEventLevel MinimumEventLevel { get; set; } = LogEventLevel.Error;
    }

    public class SentrySink(SentrySerilogOptions options) : ILogEventSink, IDisposable
    {
        private readonly IDisposable? _sdk = string.IsNullOrEmpty(options.Dsn) ? null : SentrySdk.Init(options);

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage();
            if (logEvent.Level >= options.MinimumEventLevel)
            {
                var level = logEvent.Level switch
                {
                    LogEventLevel.Fatal => SentryLevel.Fatal,
                    LogEventLevel.Error => SentryLevel.Error,
                    LogEventLevel.Warning => SentryLevel.Warning,
                    LogEventLevel.Information => SentryLevel.Info,
                    _ => SentryLevel.Debug,
                };
                // When there is an exception, only the exception goes to Sentry in this stub, and
                // the rendered message and level are dropped. Sentry.Serilog sends the exception
                // and message together on one event.
                if (logEvent.Exception != null)
                    SentrySdk.CaptureException(logEvent.Exception);
                else
                    SentrySdk.CaptureMessage(message, level);
            }
            else if (logEvent.Level >= options.MinimumBreadcrumbLevel)
            {
                SentrySdk.AddBreadcrumb(message, level: logEvent.Level >= LogEventLevel.Warning ? BreadcrumbLevel.Warning : BreadcrumbLevel.Info);
            }
        }

        public void Dispose() => _sdk?.Dispose();
    }
}

namespace Serilog
{
    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration configuration, Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure?.Invoke(options);
            return configuration.Sink(new SentrySink(options));
        }
    }
}
