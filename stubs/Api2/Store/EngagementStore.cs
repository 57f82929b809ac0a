// Stand-in for api2: the engagements of a tenant (protos/cqrs/engagements) in a SQLite table.
using Microsoft.Data.Sqlite;
using Telbezo.Data;
using Telbezo.Data.Cqrs.Engagements;

namespace Api2.Store;

/// <summary>
/// Table subject_engagement: one row an engagement of a subject (the employee) at a subject (the
/// client) on a day, in a context, with its timing and span; ids number the rows. Days are kept as
/// LocalDate.DateValue. The table is made on first use.
/// </summary>
public class EngagementStore
{
    private const string Columns = "id, subject_id, engaged_at_subject_id, entry_by_id, date, context_id, sort, note, timing, span, entry_at";
    private readonly SqliteConnection _connection;

    public EngagementStore(SqliteConnection connection)
    {
        _connection = connection;
        using var cmd = connection.CreateCommand();
        cmd.CommandText = """
            CREATE TABLE IF NOT EXISTS subject_engagement (id INTEGER PRIMARY KEY AUTOINCREMENT, subject_id TEXT NOT NULL,
                engaged_at_subject_id TEXT NOT NULL, entry_by_id TEXT, date INTEGER NOT NULL, context_id INTEGER NOT NULL,
                sort INTEGER NOT NULL, note TEXT NOT NULL, timing TEXT NOT NULL, span INTEGER NOT NULL, entry_at INTEGER);
            CREATE INDEX IF NOT EXISTS subject_engagement_date ON subject_engagement (date);
            """;
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Adds the engagement, or removes the ones of the same subject, client, day, timing and span
    /// in any context (the day pages release in their context what the search engaged without
    /// one). An engagement that is there already in the context stays as it is.
    /// </summary>
    public void Set(SetSubjectEngagementCommand command, Uid? entryBy)
    {
        using var cmd = _connection.CreateCommand();
        const string same = "subject_id = $subject AND engaged_at_subject_id = $at AND date = $date AND timing = $timing AND span = $span";
        cmd.CommandText = command.Remove
            ? $"DELETE FROM subject_engagement WHERE {same}"
            : $"""
               INSERT INTO subject_engagement (subject_id, engaged_at_subject_id, entry_by_id, date, context_id, sort, note, timing, span, entry_at)
               SELECT $subject, $at, $entryBy, $date, $context, $sort, $note, $timing, $span, $entryAt
               WHERE NOT EXISTS (SELECT 1 FROM subject_engagement WHERE {same} AND context_id = $context)
               """;
        cmd.Parameters.AddWithValue("$subject", Key(command.SubjectId));
        cmd.Parameters.AddWithValue("$at", Key(command.EngagedAtSubjectId));
        cmd.Parameters.AddWithValue("$date", Day(command.Date));
        cmd.Parameters.AddWithValue("$context", command.ContextId);
        cmd.Parameters.AddWithValue("$timing", command.Timing ?? string.Empty);
        cmd.Parameters.AddWithValue("$span", command.Span);
        cmd.Parameters.AddWithValue("$entryBy", DateKey.Of(entryBy));
        cmd.Parameters.AddWithValue("$sort", command.Sort);
        cmd.Parameters.AddWithValue("$note", command.Note ?? string.Empty);
        cmd.Parameters.AddWithValue("$entryAt", DateKey.Of(new LocalDate(DateTime.Now)));
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Gives the engagement its new sort: the one with the id, or without an id the ones of the
    /// subject, client, context and day. Returns how many were changed.
    /// </summary>
    public int Move(MoveSubjectEngagementCommand command)
    {
        using var cmd = _connection.CreateCommand();
        cmd.CommandText = command.Id != 0
            ? "UPDATE subject_engagement SET sort = $sort WHERE id = $id"
            : "UPDATE subject_engagement SET sort = $sort WHERE subject_id = $subject AND engaged_at_subject_id = $at AND context_id = $context AND date = $date";
        cmd.Parameters.AddWithValue("$sort", command.Sort);
        cmd.Parameters.AddWithValue("$id", command.Id);
        if (command.Id == 0)
        {
            cmd.Parameters.AddWithValue("$subject", Key(command.SubjectId));
            cmd.Parameters.AddWithValue("$at", Key(command.EngagedAtSubjectId));
            cmd.Parameters.AddWithValue("$context", command.ContextId);
            cmd.Parameters.AddWithValue("$date", Day(command.Date));
        }

        return cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// The engagements on the days from..to (both ends by day, open when null) of the subjects
    /// (employees) and at the clients named (each filter only when given), in the context when it
    /// is not 0.
    /// </summary>
    public SubjectEngagement[] Find(LocalDate? from, LocalDate? to, IEnumerable<Uid>? subjectIds, IEnumerable<Uid>? engagedAtIds, int contextId = 0)
    {
        using var cmd = _connection.CreateCommand();
        var sql = $"SELECT {Columns} FROM subject_engagement WHERE date BETWEEN $from AND $to";
        cmd.Parameters.AddWithValue("$from", from == null ? 0 : from.DateValue);
        cmd.Parameters.AddWithValue("$to", to == null ? int.MaxValue : to.DateValue);
        sql += In(cmd, "subject_id", subjectIds) + In(cmd, "engaged_at_subject_id", engagedAtIds);
        if (contextId != 0)
        {
            sql += " AND context_id = $context";
            cmd.Parameters.AddWithValue("$context", contextId);
        }

        cmd.CommandText = sql + " ORDER BY date, sort, id";
        var result = new List<SubjectEngagement>();
        using var reader = cmd.ExecuteReader();
        while (reader.Read())
            result.Add(new SubjectEngagement
            {
                Id = reader.GetInt32(0),
                SubjectId = DateKey.Uid(reader, 1),
                EngagedAtSubjectId = DateKey.Uid(reader, 2),
                EntryById = DateKey.Uid(reader, 3),
                Date = new LocalDate { DateValue = reader.GetInt32(4) },
                ContextId = reader.GetInt32(5),
                Sort = reader.GetInt32(6),
                Note = reader.GetString(7),
                Timing = reader.GetString(8),
                Span = reader.GetInt32(9),
                EntryAt = DateKey.Date(reader, 10),
            });
        return result.ToArray();
    }

    private static string Key(Uid? uid) => uid.IsNullOrEmpty() ? throw new ArgumentException("an engagement needs both subjects") : uid!.ToGuidString();

    private static int Day(LocalDate? date) => (date ?? throw new ArgumentException("an engagement needs a date")).DateValue;

    /// <summary>
    /// " AND column IN (...)" with one parameter an id; nothing for null, and no row for no ids.
    /// </summary>
    private static string In(SqliteCommand cmd, string column, IEnumerable<Uid>? ids)
    {
        if (ids == null) return string.Empty;
        var names = new List<string>();
        foreach (var id in ids.Where(x => !x.IsNullOrEmpty()).Select(x => x.ToGuidString()).Distinct())
        {
            var name = "$p" + cmd.Parameters.Count;
            cmd.Parameters.AddWithValue(name, id);
            names.Add(name);
        }

        return names.Count == 0 ? " AND 1 = 0" : $" AND {column} IN ({string.Join(", ", names)})";
    }
}
