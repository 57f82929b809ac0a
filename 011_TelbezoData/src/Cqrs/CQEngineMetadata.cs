/*
 * Converts command and query type arrays to and from a string-keyed dictionary under the keys
 * "Commands" and "Queries". GetMetadata builds that dictionary, turning null arrays into empty
 * ones, and the dictionary constructor reads it back, using empty arrays for missing keys.
 */
using System.ComponentModel;
using Telbezo.Utils;

namespace Telbezo.Data.Cqrs
{
    public class CQEngineMetadata
    {
        public static IDictionary<string, object> GetMetadata(Type[] commands, Type[] queries)
        {
            return new Dictionary<string, object>()
            {
                {"Commands", commands ?? [] },
                {"Queries", queries ?? [] },
            };
        }


        [DefaultValue(new Type[] { })] public Type[] Commands { get; set; }
        [DefaultValue(new Type[] { })] public Type[] Queries { get; set; }

        public CQEngineMetadata()
        { }
        public CQEngineMetadata(IDictionary<string, object> metadata)
        {
            // A stored value must be a Type[], or the cast throws InvalidCastException.
            Commands = metadata.TryGetValue("Commands", out var commands)
                ? (Type[])commands
                : [];
            Queries = metadata.TryGetValue("Queries", out var queries)
                ? (Type[])queries
                : [];
        }
    }
}
