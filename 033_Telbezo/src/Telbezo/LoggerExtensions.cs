using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using Telbezo.Feature;

namespace Telbezo
{
    /// <summary>
    /// Shortcuts on ILogger for recording feature usage; the logger instance itself is never used,
    /// every overload hands the record to FeatureUsage.Log.
    /// </summary>
    public static class LoggerExtensions
    {
        /// <summary>
        /// Logs feature using for further analisys. Feature recives sender from context
        /// </summary>
        public static void LogFeature(this ILogger c, string feature)
        {
            FeatureUsage.Log(new FeatureUsage(feature));
        }

        /// <summary>
        /// Logs feature using for further analisys. Feature recives sender from context
        /// </summary>
        public static void LogFeature(this ILogger c, string feature, IDictionary<string, object?> values)
        {
            FeatureUsage.Log(new FeatureUsage(feature, values));
        }

        /// <summary>
        /// Passes a prebuilt FeatureUsage through unchanged.
        /// </summary>
        public static void LogFeature(this ILogger c, FeatureUsage feature)
        {
            FeatureUsage.Log(feature);
        }
    }
}
