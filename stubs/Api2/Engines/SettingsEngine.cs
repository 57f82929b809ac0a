// Stand-in for api2: the settings messages (cqrs/session).
using Google.Protobuf;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Session;
using Api2.Store;

namespace Api2.Engines;

/// <summary>
/// Settings are kept per user and key (table setting): the user is the message's subject id, or
/// the signed-in employee when it names none (025 DbSettingsProvider sends text values without
/// it). A set value replaces the stored one, an empty one removes it; the keys a command does
/// not name stay as they are.
/// </summary>
public sealed class SettingsEngine(TenantDbContext context) : Engine(context)
{
    public override Task<ICmdResult> ExecuteAsync(ICmd cmd) => cmd switch
    {
        SetSettingsCommand c => Task.FromResult<ICmdResult>(Set(c)),
        _ => base.ExecuteAsync(cmd),
    };

    public override Task<IQueryResult> QueryAsync(IQuery query) => query switch
    {
        GetSettingsQuery q => Task.FromResult<IQueryResult>(q.PackOne(Get(q))),
        _ => base.QueryAsync(query),
    };

    private GetSettingsResult Get(GetSettingsQuery q)
    {
        using var cmd = Context.Connection.CreateCommand();
        cmd.CommandText = CreateTable + "SELECT key, value FROM setting WHERE user_id = $user";
        cmd.Parameters.AddWithValue("$user", User(q.SubjectId));
        var result = new GetSettingsResult();
        using var reader = cmd.ExecuteReader();
        while (reader.Read()) result.Values[reader.GetString(0)] = ByteString.CopyFrom((byte[])reader[1]);
        return result;
    }

    private CommandResult Set(SetSettingsCommand c)
    {
        var user = User(c.SubjectId);
        using var tx = Context.Connection.BeginTransaction();
        foreach (var (key, value) in c.Values)
        {
            using var cmd = Context.Connection.CreateCommand();
            cmd.Transaction = tx;
            cmd.CommandText = CreateTable + (value.IsEmpty
                ? "DELETE FROM setting WHERE user_id = $user AND key = $key"
                : "INSERT OR REPLACE INTO setting (user_id, key, value) VALUES ($user, $key, $value)");
            cmd.Parameters.AddWithValue("$user", user);
            cmd.Parameters.AddWithValue("$key", key);
            cmd.Parameters.AddWithValue("$value", value.ToByteArray());
            cmd.ExecuteNonQuery();
        }

        tx.Commit();
        return CommandResult.CreateSuccess();
    }

    private const string CreateTable =
        "CREATE TABLE IF NOT EXISTS setting (user_id TEXT NOT NULL, key TEXT NOT NULL, value BLOB NOT NULL, PRIMARY KEY (user_id, key));\n";

    private string User(Uid? subjectId) =>
        (subjectId.IsNullOrEmpty() ? Context.FindUser() : subjectId)?.ToGuidString()
        ?? throw new InvalidOperationException("settings: the signed-in user is no stored employee");
}
