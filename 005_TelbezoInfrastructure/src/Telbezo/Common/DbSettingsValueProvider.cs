using Google.Protobuf;
using Telbezo.Data.Settings;

namespace Telbezo.Common;

/// <summary>
/// Reads one value of a stored settings message without knowing its type: the key names the
/// message type (e.g. "CurrentClientViewModelSettings"), valueName its property.
/// </summary>
public class DbSettingsValueProvider(DbSettingsProvider settingsProvider)
{
    /// <summary>
    /// default(T) when no message type has that name or the property is missing.
    /// </summary>
    public async Task<T?> GetValue<T>(string key, string valueName)
    {
        var type = AppDomain.CurrentDomain.GetAssemblies()
                            .SelectMany(x => x.IsDynamic ? [] : x.GetExportedTypes())
                            .FirstOrDefault(x => x.Name == key && typeof(IMessage).IsAssignableFrom(x) && x.GetConstructor(Type.EmptyTypes) != null);
        if (type == null)
        {
            return default;
        }

        var task = (Task)typeof(DbSettingsProvider).GetMethod(nameof(DbSettingsProvider.GetSettings))!
                                                   .MakeGenericMethod(type).Invoke(settingsProvider, [key])!;
        await task;
        var message = task.GetType().GetProperty(nameof(Task<object>.Result))!.GetValue(task);
        return type.GetProperty(valueName)?.GetValue(message) is T value ? value : default;
    }
}
