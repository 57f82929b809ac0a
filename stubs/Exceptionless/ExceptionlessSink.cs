// Stand-in for the Serilog.Sinks.Exceptionless sink: turns log events into Exceptionless events
// for the client stand-in.
using Exceptionless;
using Exceptionless.Models;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Serilog
{
    public static class ExceptionlessSinkExtensions
    {
        public static LoggerConfiguration Exceptionless(this LoggerSinkConfiguration configuration, ExceptionlessClient? client = null) =>
            configuration.Sink(new ExceptionlessSink(client ?? ExceptionlessClient.Default));
    }

    public class ExceptionlessSink(ExceptionlessClient client) : ILogEventSink
    {
        public void Emit(LogEvent logEvent)
        {
            var source = logEvent.Properties.TryGetValue("SourceContext", out var s) && s is ScalarValue { Value: string sc } ? sc : null;
            // Only the rendered message, source and level are kept; the real sink also carries the
            // exception itself and the log event's properties.
            var ev = new Event
            {
                Type = logEvent.Exception != null ? Event.KnownTypes.Error : Event.KnownTypes.Log,
                Source = source,
                Message = logEvent.RenderMessage(),
                Date = logEvent.Timestamp,
            };
            ev.Data["@level"] = logEvent.Level.ToString();
            client.SubmitEvent(ev);
        }
    }
}
