/*
 * A string-keyed property bag for one feature use holds the feature name under NameKey beside any
 * other values. Log writes it through Serilog as an Information event whose SourceContext lies
 * under Constants.FeatureNamespace, which the Exceptionless filter and plugin treat as usage.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace Telbezo.Feature
{
    /// <summary>
    /// Describes a feature that can be used
    /// </summary>
    public class FeatureUsage : Dictionary<string, object>
    {
        public static string NameKey = "Name";

        public FeatureUsage(string name)
        {
            Add(NameKey, name);
        }

        /// <summary>
        /// Copies dict first, then sets the name, overwriting any Name that dict already held.
        /// </summary>
        public FeatureUsage(string name, IDictionary<string, object> dict) : base(dict)
        {
            if (dict.ContainsKey(NameKey))
            {
                this[NameKey] = name;
            }
            else
            {
                Add(NameKey, name);
            }
        }

        public FeatureUsage(IDictionary<string, object> dict) : base(dict)
        {
        }

        public static void Log(FeatureUsage feature)
        {
            var logger = Serilog.Log.Logger.ForContext<FeatureUsage>();
            var featureProperties = new ExpandoObject();
            // Name is left out of the values because it goes into the template instead; for
            // example, name Search gives "Search: {@values}".
            foreach (var kvp in feature.Where(x => x.Key != NameKey))
            {
                ((IDictionary<string, object>)featureProperties).Add(kvp.Key, kvp.Value);
            }

            var messageTemplate = feature.TryGetValue(NameKey, out var name)
                ? $"{name}: {{@values}}"
                : "Feature: {@values}";
            logger.Information(messageTemplate, featureProperties);
        }
    }
}
