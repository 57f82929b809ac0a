/*
 * Builds collectors from a key-value data collection, then lets couplers link each collector to
 * the rest. Couplers are looked up by each collector's runtime type. Coupling starts only after
 * every collector has been created and filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Telbezo.Common;
using Telbezo.Data;

namespace Telbezo.Infrastructure.Care.Documentation
{
    public class DataCollectorFactory : IDataCollectorFactory
    {
        private readonly Func<string, IDataCollector> _collectorFactory;
        private readonly Func<Type, IDataCollectorsCoupler[]> _collectorCouplersFactory;

        public DataCollectorFactory(Func<string, IDataCollector> collectorFactory, Func<Type, IDataCollectorsCoupler[]> collectorCouplersFactory)
        {
            _collectorFactory = collectorFactory;
            _collectorCouplersFactory = collectorCouplersFactory;
        }

        public IDataCollector[] Create(LocalDate date, IDictionary<string, string> dataCollection)
        {
            var result = dataCollection.Select(x =>
            {
                var dataCollector = _collectorFactory(x.Key);
                dataCollector?.SetValue(dataCollection, x.Key, date);
                return dataCollector;
            })
            .Where(x => x != null)
            .ToArray();
            foreach (var dataCollector in result) 
            {                
                // If no coupler factory was injected, or it returns null for a type, the loop gets
                // an empty sequence and that collector is left uncoupled.
                foreach (var dataCollectorsCoupler in _collectorCouplersFactory?.Invoke(dataCollector.GetType()) ?? [])
                {
                    dataCollectorsCoupler.Couple(dataCollector, result);
                }
            }

            return result;
        }
    }
}
