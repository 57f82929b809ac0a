// Stand-in for api2: read confirmations and flags of a tenant (protos/cqrs/readconfirmation,
// protos/cqrs/flags) in SQLite tables.
using Microsoft.Data.Sqlite;
using Telbezo.Data;
using Telbezo.Data.Cqrs.ReadConfirmation;

namespace Api2.Store;

/// <summary>
/// Table read_confirmation: who read which version (nr) of a subject text, and when.
/// subject_flag: a named number per subject; subject_text_flag: a named number per subject text.
/// The tables are made on first use.
/// </summary>
public class MarkStore
{
    private readonly SqliteConnection _connection;

    public MarkStore(SqliteConnection connection)
    {
        _connection = connection;
        using var cmd = connection.CreateCommand();
        cmd.CommandText = """
            CREATE TABLE IF NOT EXISTS read_confirmation (subject_text_id TEXT NOT NULL, nr INTEGER NOT NULL, subject_id TEXT NOT NULL,
                date INTEGER, PRIMARY KEY (subject_text_id, nr, subject_id));
            CREATE TABLE IF NOT EXISTS subject_flag (subject_id TEXT NOT NULL, name TEXT NOT NULL, value INTEGER NOT NULL,
                PRIMARY KEY (subject_id, name));
            CREATE TABLE IF NOT EXISTS subject_text_flag (subject_text_id TEXT NOT NULL, name TEXT NOT NULL, value INTEGER NOT NULL,
                PRIMARY KEY (subject_text_id, name));
            """;
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// The subject has read the version nr of the subject text now; a confirmation there is
    /// already keeps its date.
    /// </summary>
    public void Confirm(Uid subjectTextId, int nr, Uid subjectId)
    {
        using var cmd = _connection.CreateCommand();
        cmd.CommandText = "INSERT OR IGNORE INTO read_confirmation (subject_text_id, nr, subject_id, date) VALUES ($id, $nr, $subject, $date)";
        cmd.Parameters.AddWithValue("$id", subjectTextId.ToGuidString());
        cmd.Parameters.AddWithValue("$nr", nr);
        cmd.Parameters.AddWithValue("$subject", subjectId.ToGuidString());
        cmd.Parameters.AddWithValue("$date", DateKey.Of(new LocalDate(DateTime.Now)));
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// The confirmations of the subject texts, only those of the subject when it is given.
    /// </summary>
    public GetReadConfirmationsResult[] Confirmations(IEnumerable<Uid> subjectTextIds, Uid? subjectId)
    {
        using var cmd = _connection.CreateCommand();
        cmd.CommandText = "SELECT subject_text_id, nr, subject_id, date FROM read_confirmation WHERE subject_text_id IN (SELECT value FROM json_each($ids))"
                          + (subjectId == null ? string.Empty : " AND subject_id = $subject");
        cmd.Parameters.AddWithValue("$ids", Json(subjectTextIds));
        cmd.Parameters.AddWithValue("$subject", subjectId.ToGuidString());
        var result = new List<GetReadConfirmationsResult>();
        using var reader = cmd.ExecuteReader();
        while (reader.Read())
            result.Add(new GetReadConfirmationsResult
            {
                SubjectTextId = DateKey.Uid(reader, 0),
                Nr = reader.GetInt32(1),
                SubjectId = DateKey.Uid(reader, 2),
                Date = DateKey.Date(reader, 3),
            });
        return result.ToArray();
    }

    public void SetSubjectFlag(Uid subjectId, string name, int value) => SetFlag("subject_flag", "subject_id", subjectId, name, value);

    public void SetSubjectTextFlag(Uid subjectTextId, string name, int value) => SetFlag("subject_text_flag", "subject_text_id", subjectTextId, name, value);

    /// <summary>
    /// The flag's value per subject that has it.
    /// </summary>
    public Dictionary<Uid, int> SubjectFlags(string name, IEnumerable<Uid> subjectIds) => Flags("subject_flag", "subject_id", name, subjectIds);

    /// <summary>
    /// The flag's value per subject text that has it.
    /// </summary>
    public Dictionary<Uid, int> SubjectTextFlags(string name, IEnumerable<Uid> subjectTextIds) => Flags("subject_text_flag", "subject_text_id", name, subjectTextIds);

    /// <summary>
    /// The flag's value per subject text of the subjects that has it.
    /// </summary>
    public Dictionary<Uid, int> SubjectTextFlagsOfSubjects(string name, IEnumerable<Uid> subjectIds)
    {
        using var cmd = _connection.CreateCommand();
        cmd.CommandText = """
            SELECT f.subject_text_id, f.value FROM subject_text_flag f JOIN subject_text st ON st.id = f.subject_text_id
            WHERE f.name = $name AND st.subject_id IN (SELECT value FROM json_each($ids))
            """;
        cmd.Parameters.AddWithValue("$name", name ?? string.Empty);
        cmd.Parameters.AddWithValue("$ids", Json(subjectIds));
        var result = new Dictionary<Uid, int>();
        using var reader = cmd.ExecuteReader();
        while (reader.Read()) result[DateKey.Uid(reader, 0)!] = reader.GetInt32(1);
        return result;
    }

    /// <summary>
    /// Every flag (name, value) of the subject texts.
    /// </summary>
    public (Uid SubjectTextId, string Name, int Value)[] SubjectTextFlags(IEnumerable<Uid> subjectTextIds)
    {
        using var cmd = _connection.CreateCommand();
        cmd.CommandText = "SELECT subject_text_id, name, value FROM subject_text_flag WHERE subject_text_id IN (SELECT value FROM json_each($ids))";
        cmd.Parameters.AddWithValue("$ids", Json(subjectTextIds));
        var result = new List<(Uid, string, int)>();
        using var reader = cmd.ExecuteReader();
        while (reader.Read()) result.Add((DateKey.Uid(reader, 0)!, reader.GetString(1), reader.GetInt32(2)));
        return result.ToArray();
    }

    private void SetFlag(string table, string key, Uid id, string name, int value)
    {
        using var cmd = _connection.CreateCommand();
        cmd.CommandText = $"INSERT OR REPLACE INTO {table} ({key}, name, value) VALUES ($id, $name, $value)";
        cmd.Parameters.AddWithValue("$id", id.ToGuidString());
        cmd.Parameters.AddWithValue("$name", name ?? string.Empty);
        cmd.Parameters.AddWithValue("$value", value);
        cmd.ExecuteNonQuery();
    }

    private Dictionary<Uid, int> Flags(string table, string key, string name, IEnumerable<Uid> ids)
    {
        using var cmd = _connection.CreateCommand();
        cmd.CommandText = $"SELECT {key}, value FROM {table} WHERE name = $name AND {key} IN (SELECT value FROM json_each($ids))";
        cmd.Parameters.AddWithValue("$name", name ?? string.Empty);
        cmd.Parameters.AddWithValue("$ids", Json(ids));
        var result = new Dictionary<Uid, int>();
        using var reader = cmd.ExecuteReader();
        while (reader.Read()) result[DateKey.Uid(reader, 0)!] = reader.GetInt32(1);
        return result;
    }

    private static string Json(IEnumerable<Uid> ids) =>
        System.Text.Json.JsonSerializer.Serialize(ids.Where(x => !x.IsNullOrEmpty()).Select(x => x.ToGuidString()).Distinct());
}
