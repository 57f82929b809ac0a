using System.Collections.Generic;
using Telbezo.Data;
using Telbezo.Infrastructure.Care.Documentation;

namespace Telbezo.Server.Components.DataCollectors
{
    /// <summary>
    /// IDataCollectorComponent spezifiziert die Schnittstelle für die Komponente, die die Daten für einen Value eingibt.
    /// </summary>

    public interface IDataCollectorComponent : IDataCollector
    {
        (IDictionary<string, string> ValueProperties, string ValueString, LocalDate Date) SetValueProperty { set; }
        /// <summary>
        /// Marks whether this collector is the first one in its group.
        /// </summary>
        bool IsFirst { get; set; }
    }
}
