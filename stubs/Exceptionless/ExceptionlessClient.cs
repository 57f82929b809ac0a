// Stand-in for the Exceptionless client library: events are built and run through the plugins and
// the SubmittingEvent handlers; they go no further, since no Exceptionless server can be reached.
using Exceptionless.Models;
using Exceptionless.Plugins;

namespace Exceptionless
{
    public class ExceptionlessClient
    {
        public static ExceptionlessClient Default { get; } = new();

        public ExceptionlessConfiguration Configuration { get; } = new();

        public event EventHandler<EventSubmittingEventArgs>? SubmittingEvent;

        /// <summary>
        /// This stub only stores the key. The real Startup also registers the unhandled-exception
        /// and process-exit handlers.
        /// </summary>
        public void Startup(string apiKey) => Configuration.ApiKey = apiKey;

        public void SubmitEvent(Event ev)
        {
            var context = new EventPluginContext(this, ev);
            // Every plugin runs even after an earlier one sets Cancel; the real client stops at
            // the first plugin that cancels.
            foreach (var plugin in Configuration.Plugins)
                plugin.Run(context);
            if (context.Cancel)
                return;
            // A handler that sets Cancel on these args changes nothing here, since the event goes
            // no further anyway.
            SubmittingEvent?.Invoke(this, new EventSubmittingEventArgs(this, ev));
        }
    }

    public class ExceptionlessConfiguration
    {
        public string? ApiKey { get; set; }
        public bool SessionsEnabled { get; set; }
        public bool IncludePrivateInformation { get; set; }
        public Dictionary<string, object?> DefaultData { get; } = new();
        public Dictionary<string, string> Settings { get; } = new();
        internal List<IEventPlugin> Plugins { get; } = new();

        /// <summary>Plugins run in descending Priority order.</summary>
        public void AddPlugin<T>() where T : IEventPlugin, new()
        {
            Plugins.Add(new T());
            Plugins.Sort((a, b) => Priority(b).CompareTo(Priority(a)));
        }

        private static int Priority(IEventPlugin p) =>
            (p.GetType().GetCustomAttributes(typeof(PriorityAttribute), true).FirstOrDefault() as PriorityAttribute)?.Priority ?? 0;
    }

    public class EventSubmittingEventArgs(ExceptionlessClient client, Event ev) : EventArgs
    {
        public ExceptionlessClient Client { get; } = client;
        public Event Event { get; } = ev;
        public bool Cancel { get; set; }
    }

    public static class ExceptionlessClientExtensions
    {
        /// <summary>The WPF client's registration (Exceptionless.Wpf): unhandled exceptions are submitted.</summary>
        public static void Register(this ExceptionlessClient client, bool showDialog = true)
        {
            client.RegisterAppDomainUnhandledExceptionHandler();
            client.RegisterTaskSchedulerUnobservedTaskExceptionHandler();
        }

        /// <summary>
        /// Empty in this stub; the real handler acts when the process exits.
        /// </summary>
        public static void RegisterOnProcessExitHandler(this ExceptionlessClient client)
        {
        }

        /// <summary>
        /// Only the exception's message is kept, not the exception itself with its type and stack
        /// trace as the real handlers submit it.
        /// </summary>
        public static void RegisterAppDomainUnhandledExceptionHandler(this ExceptionlessClient client) =>
            AppDomain.CurrentDomain.UnhandledException += (_, e) =>
                client.SubmitEvent(new Event { Type = Event.KnownTypes.Error, Message = (e.ExceptionObject as Exception)?.Message });

        public static void RegisterTaskSchedulerUnobservedTaskExceptionHandler(this ExceptionlessClient client) =>
            TaskScheduler.UnobservedTaskException += (_, e) =>
                client.SubmitEvent(new Event { Type = Event.KnownTypes.Error, Message = e.Exception?.Message });
    }
}

namespace Exceptionless.Extensions
{
    /// <summary>Namespace of the client's helper extensions.</summary>
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string? value) => string.IsNullOrEmpty(value);
    }
}

namespace Exceptionless.Models
{
    public class Event
    {
        public static class KnownTypes
        {
            public const string Error = "error";
            public const string Log = "log";
            public const string FeatureUsage = "usage";
        }

        public string? Type { get; set; }
        public string? Source { get; set; }
        public string? Message { get; set; }
        public DateTimeOffset Date { get; set; } = DateTimeOffset.Now;
        public HashSet<string> Tags { get; } = new();
        public Dictionary<string, object?> Data { get; } = new();
    }
}

namespace Exceptionless.Plugins
{
    using Exceptionless.Models;

    public interface IEventPlugin
    {
        void Run(EventPluginContext context);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PriorityAttribute(int priority) : Attribute
    {
        public int Priority { get; } = priority;
    }

    public class EventPluginContext(ExceptionlessClient client, Event ev)
    {
        public ExceptionlessClient Client { get; } = client;
        public Event Event { get; } = ev;
        public bool Cancel { get; set; }
    }
}
