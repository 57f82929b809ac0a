/*
 * An Exceptionless plugin finds events whose source starts with the feature namespace and retypes
 * them as usage events. It reduces each message to the feature name, moves that name into Source
 * and clears Message.
 */
using System.Text.RegularExpressions;
using Exceptionless;
using Exceptionless.Plugins;

namespace Telbezo.Utils.Logging
{
    [Priority(100)]
    internal class FeatureUsageEventPlugin : IEventPlugin
    {
        /// <summary>
        /// Strips an optional namespace prefix and keeps text before the first colon, e.g.
        /// "Telbezo.Feature.Search: x" gives "Search".
        /// </summary>
        private static Regex _patternNameFromMessage = new Regex($@"^({Constants.FeatureNamespace}.)?(?<name>(.|\s)*?)(:(?<value>(.|\s)*))?$");
        /// <summary>
        /// Matches an entry rendered as "[Name, X]", the KeyValuePair ToString form, and captures
        /// X.
        /// </summary>
        private static Regex _patternNameFromDictionaryValues = new Regex(@"\[Name, (?<name>.*?)\]");

        public void Run(EventPluginContext context)
        {
            if (context.Event.Source != null && context.Event.Source.StartsWith(Constants.FeatureNamespace))
            {
                context.Event.Type = "usage";
                var message = context.Event.Message;
                if (!string.IsNullOrEmpty(message))
                {
                    // The dictionary form is tried first and the message pattern is the fallback;
                    // if neither matches, the whole message is kept.
                    var match = _patternNameFromDictionaryValues.Match(message);
                    if (match.Success)
                    {
                        message = match.Groups["name"].Value;
                    }
                    else
                    {
                        match = _patternNameFromMessage.Match(message);
                        if (match.Success)
                        {
                            message = match.Groups["name"].Value;
                        }
                    }
                }

                // A null or empty message leaves Source null or empty.
                context.Event.Source = message;
                context.Event.Message = null;
            }
        }
    }
}
