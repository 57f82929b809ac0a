/*
 * Shared logging constants: the namespace prefix that marks feature-usage events, and exact
 * source-context names that can be passed as ignoreClassnames.
 */
namespace Telbezo.Utils.Logging
{
    public static class Constants
    {
        public static string FeatureNamespace = "Telbezo.Feature";

        public static string[] IgnoreAspNetCoreLogging = new[]
        {
            "Microsoft.AspNetCore.DataProtection.EphemeralDataProtectionProvider",
            "Microsoft.AspNetCore.DataProtection.KeyManagement.XmlKeyManager",
            "Microsoft.AspNetCore.DataProtection.Repositories.EphemeralXmlRepository"
        };
    }
}
