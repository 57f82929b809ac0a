/*
 * Builds one collector per key of a data collection: the injected factory gives a definition for
 * the key, which is filled from the collection for the given date, and the results are returned as
 * an array.
 */
using Telbezo.Data;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Telbezo.Infrastructure.Care.Documentation
{
    public class DataCollectorDefinitionFactory : IDataCollectorFactory
    {
        private readonly Func<string, IDataCollectorDefinition> _collectorFactory;

        public DataCollectorDefinitionFactory(Func<string, IDataCollectorDefinition> collectorFactory)
        {
            _collectorFactory = collectorFactory;
        }

        public IDataCollector[] Create(LocalDate date, IDictionary<string, string> dataCollection)
        {
            return [
                ..dataCollection.Select(x =>
                {
                    var definition = _collectorFactory(x.Key);
                    // Keys that the factory maps to null are skipped here and then filtered out
                    // below.
                    definition?.SetValue(dataCollection, x.Key, date);
                    return definition;
                })
                .Where(x => x is not null)
            ];
        }
    }
}
