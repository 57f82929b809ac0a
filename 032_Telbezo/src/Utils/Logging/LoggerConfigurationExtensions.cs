/*
 * Serilog configuration helpers. ConfigureFeature keeps feature events at Information and
 * destructures their ExpandoObject values. ConfigureExceptionless starts the global Exceptionless
 * client and admits only warnings or feature-usage events that do not come from ignored source
 * contexts.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Exceptionless;
using Exceptionless.Plugins;
using Serilog;
using Serilog.Events;

namespace Telbezo.Utils.Logging
{
    public static class LoggerConfigurationExtensions
    {
        public static LoggerConfiguration ConfigureFeature(this LoggerConfiguration configuration)
        {
            // Without this override, a higher global minimum level would drop the Information
            // events that FeatureUsage.Log writes.
            configuration = configuration.MinimumLevel.Override(Constants.FeatureNamespace, LogEventLevel.Information);
            // Turns the ExpandoObject passed as @values into a dictionary so it destructures as
            // key/value pairs.
            configuration = configuration.Destructure.ByTransforming<ExpandoObject>(e => new Dictionary<string, object>(e));
            return configuration;
        }

        public static LoggerConfiguration ConfigureExceptionless(this LoggerConfiguration configuration, string apiKey,
            string[] ignoreClassnames = null)
        {
            // With no key, nothing is registered and the configuration is returned unchanged.
            if (!string.IsNullOrEmpty(apiKey))
            {
                ExceptionlessClient.Default.Configuration.AddPlugin<FeatureUsageEventPlugin>();
                ExceptionlessClient.Default.Configuration.Settings["TraceLogLimit"] = "15";
                ExceptionlessClient.Default.Configuration.SessionsEnabled = false;
                ExceptionlessClient.Default.Configuration.IncludePrivateInformation = false;
                ExceptionlessClient.Default.Startup(apiKey);

                configuration = configuration.Filter.ByIncludingOnly(SendToExceptionless(ignoreClassnames))
                    .WriteTo.Exceptionless();
            }

            return configuration;
        }

        /// <summary>
        /// Exclusion wins: a Warning from an ignored context is dropped, while an Information event
        /// from Telbezo.Feature.FeatureUsage passes; a null or empty list ignores nothing.
        /// </summary>
        public static Func<LogEvent, bool> SendToExceptionless(string[] ignoreClassnames) => x =>
            !(ignoreClassnames?.Any() == true && IgnoreClassNames(ignoreClassnames).Invoke(x)) &&
            (x.Level >= LogEventLevel.Warning || IsFeatureUsage.Invoke(x));

        private static Func<LogEvent, bool> IsFeatureUsage => x =>
        {
            if (x.Properties.TryGetValue("SourceContext", out var sourceProperty)
                && sourceProperty is ScalarValue scalar
                && scalar.Value is string sourceContext)
            {
                return sourceContext.StartsWith(Constants.FeatureNamespace);
            }

            return false;
        };

        private static Func<LogEvent, bool> IgnoreClassNames(string[] ignoreClassnames) => x =>
        {
            if (x.Properties.TryGetValue("SourceContext", out var sourceProperty)
                && sourceProperty is ScalarValue scalar
                && scalar.Value is string sourceContext)
            {
                // This is an exact match, unlike the prefix test in IsFeatureUsage.
                return ignoreClassnames?.Contains(sourceContext) == true;
            }

            return false;
        };
    }
}
