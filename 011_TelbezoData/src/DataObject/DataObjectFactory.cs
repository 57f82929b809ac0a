using System.Reflection;
using Google.Protobuf;
using Telbezo.Data.DataObject.Store;

namespace Telbezo.Data.DataObject
{
    /// <summary>
    /// Reads data objects of type T from the stored bytes of a subject text.
    /// </summary>
    public sealed class DataObjectFactory<T> where T : IDataObject
    {
        public static DataObjectFactory<T> Instance { get; } = new();

        private readonly MessageParser _parser = typeof(T).GetProperty("Parser", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as MessageParser;

        /// <summary>
        /// The version valid on <paramref name="date"/> (the latest when null); default when there
        /// is none.
        /// </summary>
        public T Create(ISubjectText subjectText, LocalDate date = null)
        {
            var value = subjectText?.GetValue(date);
            return value == null || _parser == null ? default : (T)_parser.ParseFrom(value);
        }
    }

    /// <summary>
    /// Reads a data object of whatever type its subject text names, looked up by the DoInfo the
    /// data object types of this assembly declare.
    /// </summary>
    public sealed class UnspecificDataObjectTypeRegistry
    {
        public static UnspecificDataObjectTypeRegistry Instance { get; } = new();

        private readonly Lazy<Dictionary<(DataObjectType, string), MessageParser>> _parsers = new(() =>
            typeof(IDataObject).Assembly.GetTypes()
                .Where(t => typeof(IDataObject).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (Info: DataObjectInfo.FromType(t), Parser: t.GetProperty("Parser", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as MessageParser))
                .Where(x => x.Info != null && x.Parser != null)
                .GroupBy(x => (x.Info!.Type, x.Info.Name))
                .ToDictionary(x => x.Key, x => x.First().Parser!));

        public IDataObject Create(ISubjectText subjectText, LocalDate date = null)
        {
            var value = subjectText?.GetValue(date);
            if (value == null) return null;
            return _parsers.Value.TryGetValue((subjectText.DataObjectType, subjectText.TypeId ?? string.Empty), out var parser)
                ? parser.ParseFrom(value) as IDataObject
                : null;
        }
    }
}
