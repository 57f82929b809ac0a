/*
 * An async key-based settings store that holds raw strings or protobuf messages; message types
 * need a parameterless constructor.
 */
using System.Threading.Tasks;
using Google.Protobuf;

namespace Telbezo.Data.Settings;

public interface IDbSettingsProvider
{
    Task<T> GetSettings<T>(string key) where T : IMessage, new();
    Task<string> GetValue(string key);
    Task SetSettings(string key, string value);
    Task SetSettings<T>(string key, T value) where T : IMessage, new();
}
