/*
 * Command payload of string key/value pairs with the command id stored under a reserved key.
 */
using System.Linq;

namespace Telbezo.Infrastructure.XReport;

public class XReportSendCommand
{
    public const string CommandId = "commandid";

    public Dictionary<string, string> Data { get; set; }

    public string GetCommandId()
    {
        // A null Data or a missing key both yield an empty string.
        if (Data?.TryGetValue(CommandId, out var value) != true)
            return string.Empty;
        return value;
    }

    public static XReportSendCommand Create(string commandid, params (string Key, string Value)[] data)
    {
        var command = new XReportSendCommand();
        // Keys are case-insensitive, so duplicate keys in data, or one equal to "commandid" in any
        // casing, throw ArgumentException.
        command.Data = data.ToDictionary(x => x.Key, x => x.Value, StringComparer.OrdinalIgnoreCase);
        command.Data.Add(CommandId, commandid);

        return command;
    }
}
