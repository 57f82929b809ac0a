// Stand-in for api2: reads the standards catalogue of a tenant (tables std_task, std_reason).
using Google.Protobuf;
using Microsoft.Data.Sqlite;
using Telbezo.Data.Standards;

namespace Api2.Store;

/// <summary>
/// The standard tasks and reasons SubjectTextStore.SaveStandard wrote, as their messages.
/// </summary>
public class StandardsCatalogue(SqliteConnection connection)
{
    public StdTask[] Tasks() => Read("std_task", StdTask.Parser);

    public StdReason[] Reasons() => Read("std_reason", StdReason.Parser);

    private T[] Read<T>(string table, MessageParser<T> parser) where T : IMessage<T>
    {
        using var cmd = connection.CreateCommand();
        cmd.CommandText = table switch
        {
            "std_task" => "SELECT value FROM std_task",
            "std_reason" => "SELECT value FROM std_reason",
            _ => throw new ArgumentException(table),
        };
        var result = new List<T>();
        using var reader = cmd.ExecuteReader();
        while (reader.Read()) result.Add(parser.ParseFrom((byte[])reader[0]));
        return result.ToArray();
    }
}
