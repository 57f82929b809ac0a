using Telbezo.Infrastructure.Session;
using System.Collections.Generic;

namespace Telbezo.Infrastructure
{
    /// <summary>
    /// Repräsentiert die Metadaten einer Application, auf Client-Ebene.
    /// Wird als projektübergreifender Zwischenmanager verwendet
    /// </summary>
    public class ModuleMetadata
    {
        public ModuleMetadata(SessionLevel level)
        {
            Level = level;
        }

        public ModuleMetadata(IDictionary<string, object> metadata)
        {
            // A missing Level key gives int.MinValue cast to SessionLevel, not a defined default.
            // A value that is present must unbox to SessionLevel, or the cast throws.
            Level = metadata.ContainsKey("Level") ? (SessionLevel)metadata["Level"] : (SessionLevel)int.MinValue;
        }

        public SessionLevel Level { get; set; }
    }
}
