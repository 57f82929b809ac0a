// Stand-in for api2: the subject texts of a tenant (protos/dataobject/store) in SQLite tables.
using Google.Protobuf;
using Microsoft.Data.Sqlite;
using Telbezo.Data;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject.Store;

namespace Api2.Store;

/// <summary>
/// Table subject_text holds a SubjectText without its versions, subject_text_value one row per
/// SubjectTextValue (the stored data object of that version), subject_text_label the labels of
/// the current version. Ids are Guid texts, dates the numbers of <see cref="DateKey"/>. The
/// standards catalogue (std_task, std_reason) holds the StdTask and StdReason messages.
/// </summary>
public class SubjectTextStore(SqliteConnection connection)
{
    private const string Columns = "id, subject_id, owner_id, data_object_type, type_id, current_nr, created, last_changed, date_from, date_to";

    public static void CreateTables(SqliteConnection connection)
    {
        using var cmd = connection.CreateCommand();
        cmd.CommandText = """
            CREATE TABLE IF NOT EXISTS subject_text (id TEXT PRIMARY KEY, subject_id TEXT, owner_id TEXT,
                data_object_type INTEGER NOT NULL, type_id TEXT NOT NULL, current_nr INTEGER NOT NULL,
                created INTEGER, last_changed INTEGER, date_from INTEGER, date_to INTEGER);
            CREATE INDEX IF NOT EXISTS subject_text_subject ON subject_text (subject_id, data_object_type);
            CREATE TABLE IF NOT EXISTS subject_text_value (subject_text_id TEXT NOT NULL, nr INTEGER NOT NULL,
                date_from INTEGER, date_to INTEGER, entry_at INTEGER, entry_by_id TEXT, value BLOB NOT NULL,
                PRIMARY KEY (subject_text_id, nr));
            CREATE TABLE IF NOT EXISTS subject_text_label (subject_text_id TEXT NOT NULL, label TEXT NOT NULL);
            CREATE INDEX IF NOT EXISTS subject_text_label_id ON subject_text_label (subject_text_id);
            CREATE TABLE IF NOT EXISTS std_task (id TEXT PRIMARY KEY, keyword TEXT NOT NULL, value BLOB NOT NULL);
            CREATE TABLE IF NOT EXISTS std_reason (id TEXT PRIMARY KEY, keyword TEXT NOT NULL, value BLOB NOT NULL);
            """;
        cmd.ExecuteNonQuery();
    }

    public bool IsEmpty()
    {
        using var cmd = connection.CreateCommand();
        cmd.CommandText = "SELECT COUNT(*) FROM subject_text";
        return Convert.ToInt64(cmd.ExecuteScalar()) == 0;
    }

    /// <summary>
    /// The subject texts (with all their versions) the predicate names: ids, subjects, owners,
    /// kind, labels (any of them), and a period (from/to) their current version touches.
    /// </summary>
    public SubjectText[] Find(DataObjectQueryPredicateParameter? where, SqliteTransaction? tx = null)
    {
        where ??= new DataObjectQueryPredicateParameter();
        if (!string.IsNullOrEmpty(where.Where))
            throw new NotSupportedException($"api2 stand-in: no predicate texts ({where.Where})");

        using var cmd = connection.CreateCommand();
        cmd.Transaction = tx;
        var sql = $"SELECT {Columns} FROM subject_text st WHERE 1 = 1";
        sql += In(cmd, "st.id", where.GetIdUids().Select(DateKey.Of));
        sql += In(cmd, "st.subject_id", where.GetSubjectIdUids().Select(DateKey.Of));
        sql += In(cmd, "st.owner_id", where.GetOwnerIdUids().Select(DateKey.Of));
        if (where.DoInfo != null)
        {
            sql += " AND st.data_object_type = $type AND st.type_id = $typeId";
            cmd.Parameters.AddWithValue("$type", (int)where.DoInfo.Type);
            cmd.Parameters.AddWithValue("$typeId", where.DoInfo.Name ?? string.Empty);
        }

        if (where.From != null)
        {
            sql += " AND (st.date_to IS NULL OR st.date_to >= $from)";
            cmd.Parameters.AddWithValue("$from", (long)where.From.DateValue * DateKey.Day);
        }

        if (where.To != null)
        {
            sql += " AND (st.date_from IS NULL OR st.date_from <= $to)";
            cmd.Parameters.AddWithValue("$to", (long)where.To.DateValue * DateKey.Day + DateKey.Day - 1);
        }

        if (where.Labels.Count > 0)
            sql += " AND EXISTS (SELECT 1 FROM subject_text_label l WHERE l.subject_text_id = st.id" + In(cmd, "l.label", where.Labels) + ")";

        cmd.CommandText = sql;
        var result = new List<SubjectText>();
        using (var reader = cmd.ExecuteReader())
        {
            while (reader.Read())
                result.Add(new SubjectText
                {
                    Id = DateKey.Uid(reader, 0),
                    SubjectId = DateKey.Uid(reader, 1),
                    OwnerId = DateKey.Uid(reader, 2),
                    DataObjectType = reader.GetInt32(3),
                    TypeId = reader.GetString(4),
                    CurrentNr = reader.GetInt32(5),
                    Created = DateKey.Date(reader, 6),
                    LastChanged = DateKey.Date(reader, 7),
                    DateFrom = DateKey.Date(reader, 8),
                    DateTo = DateKey.Date(reader, 9),
                });
        }

        if (result.Count > 0) AddValues(result, tx);
        return result.ToArray();
    }

    private void AddValues(List<SubjectText> subjectTexts, SqliteTransaction? tx)
    {
        var byId = subjectTexts.ToDictionary(x => x.Id.ToGuidString());
        using var cmd = connection.CreateCommand();
        cmd.Transaction = tx;
        cmd.CommandText = "SELECT subject_text_id, nr, date_from, date_to, entry_at, entry_by_id, value FROM subject_text_value WHERE 1 = 1"
                          + In(cmd, "subject_text_id", byId.Keys) + " ORDER BY subject_text_id, nr";
        using var reader = cmd.ExecuteReader();
        while (reader.Read())
            byId[reader.GetString(0)].SubjectTextValues.Add(new SubjectTextValue
            {
                Nr = reader.GetInt32(1),
                DateFrom = DateKey.Date(reader, 2),
                DateTo = DateKey.Date(reader, 3),
                EntryAt = DateKey.Date(reader, 4),
                EntryById = DateKey.Uid(reader, 5),
                Value = ByteString.CopyFrom((byte[])reader[6]),
            });
    }

    /// <summary>
    /// Writes the subject text's row (with its period) and its version <paramref name="version"/> (a
    /// new one, with the period it holds in), and puts the labels of that version in place of the
    /// former ones.
    /// </summary>
    public void Save(SubjectText subjectText, SubjectTextValue version, IEnumerable<string> labels, SqliteTransaction tx)
    {
        using var cmd = connection.CreateCommand();
        cmd.Transaction = tx;
        cmd.CommandText = $"""
            INSERT INTO subject_text ({Columns}) VALUES ($id, $subject, $owner, $type, $typeId, $nr, $created, $changed, $from, $to)
            ON CONFLICT (id) DO UPDATE SET subject_id = $subject, owner_id = $owner, current_nr = $nr,
                last_changed = $changed, date_from = $from, date_to = $to;
            INSERT INTO subject_text_value (subject_text_id, nr, date_from, date_to, entry_at, entry_by_id, value)
                VALUES ($id, $nr, $vfrom, $vto, $changed, $entryBy, $value);
            DELETE FROM subject_text_label WHERE subject_text_id = $id;
            """;
        var id = DateKey.Of(subjectText.Id);
        cmd.Parameters.AddWithValue("$id", id);
        cmd.Parameters.AddWithValue("$subject", DateKey.Of(subjectText.SubjectId));
        cmd.Parameters.AddWithValue("$owner", DateKey.Of(subjectText.OwnerId));
        cmd.Parameters.AddWithValue("$type", subjectText.DataObjectType);
        cmd.Parameters.AddWithValue("$typeId", subjectText.TypeId ?? string.Empty);
        cmd.Parameters.AddWithValue("$nr", version.Nr);
        cmd.Parameters.AddWithValue("$created", DateKey.Of(subjectText.Created));
        cmd.Parameters.AddWithValue("$changed", DateKey.Of(version.EntryAt));
        cmd.Parameters.AddWithValue("$from", DateKey.Of(subjectText.DateFrom));
        cmd.Parameters.AddWithValue("$to", DateKey.Of(subjectText.DateTo));
        cmd.Parameters.AddWithValue("$vfrom", DateKey.Of(version.DateFrom));
        cmd.Parameters.AddWithValue("$vto", DateKey.Of(version.DateTo));
        cmd.Parameters.AddWithValue("$entryBy", DateKey.Of(version.EntryById));
        cmd.Parameters.AddWithValue("$value", version.Value.ToByteArray());
        cmd.ExecuteNonQuery();

        foreach (var label in labels.Distinct())
        {
            using var add = connection.CreateCommand();
            add.Transaction = tx;
            add.CommandText = "INSERT INTO subject_text_label (subject_text_id, label) VALUES ($id, $label)";
            add.Parameters.AddWithValue("$id", id);
            add.Parameters.AddWithValue("$label", label);
            add.ExecuteNonQuery();
        }
    }

    public void Delete(Uid id, SqliteTransaction tx)
    {
        using var cmd = connection.CreateCommand();
        cmd.Transaction = tx;
        cmd.CommandText = """
            DELETE FROM subject_text_label WHERE subject_text_id = $id;
            DELETE FROM subject_text_value WHERE subject_text_id = $id;
            DELETE FROM subject_text WHERE id = $id;
            """;
        cmd.Parameters.AddWithValue("$id", DateKey.Of(id));
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// The latest start of the period of the subject's data objects of the kind that lies before
    /// the day of <paramref name="date"/>; null when there is none.
    /// </summary>
    public LocalDate? PreviousDate(Uid subjectId, DataObjectInfo doInfo, LocalDate date)
    {
        using var cmd = connection.CreateCommand();
        cmd.CommandText = """
            SELECT MAX(st.date_from) FROM subject_text st
            WHERE st.subject_id = $subject AND st.data_object_type = $type AND st.type_id = $typeId AND st.date_from < $date
            """;
        cmd.Parameters.AddWithValue("$subject", DateKey.Of(subjectId));
        cmd.Parameters.AddWithValue("$type", (int)doInfo.Type);
        cmd.Parameters.AddWithValue("$typeId", doInfo.Name ?? string.Empty);
        cmd.Parameters.AddWithValue("$date", (long)date.DateValue * DateKey.Day);
        var value = cmd.ExecuteScalar();
        return value is long key ? DateKey.Date(key) : null;
    }

    /// <summary>
    /// Puts a standard task or reason (table std_task or std_reason) in place by its id.
    /// </summary>
    public void SaveStandard(string table, Uid id, string keyword, IMessage value)
    {
        if (table is not ("std_task" or "std_reason")) throw new ArgumentException(table);
        using var cmd = connection.CreateCommand();
        cmd.CommandText = $"INSERT OR REPLACE INTO {table} (id, keyword, value) VALUES ($id, $keyword, $value)";
        cmd.Parameters.AddWithValue("$id", DateKey.Of(id));
        cmd.Parameters.AddWithValue("$keyword", keyword ?? string.Empty);
        cmd.Parameters.AddWithValue("$value", value.ToByteArray());
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// " AND column IN ($p0, ...)" with one parameter a value; nothing for no values.
    /// </summary>
    private static string In(SqliteCommand cmd, string column, IEnumerable<object> values)
    {
        var names = new List<string>();
        foreach (var value in values)
        {
            var name = "$p" + cmd.Parameters.Count;
            cmd.Parameters.AddWithValue(name, value);
            names.Add(name);
        }

        return names.Count == 0 ? string.Empty : $" AND {column} IN ({string.Join(", ", names)})";
    }
}

/// <summary>
/// How ids and dates are kept in the tables: a Uid as its Guid text, a LocalDate as
/// DateValue * Day + TimeValue (minutes of the day), so that numbers order as the dates do.
/// </summary>
public static class DateKey
{
    public const long Day = 10000;

    public static object Of(Uid? uid) => uid.IsNullOrEmpty() ? DBNull.Value : uid!.ToGuidString();

    public static object Of(LocalDate? date) => date == null ? DBNull.Value : (long)date.DateValue * Day + date.TimeValue;

    public static LocalDate Date(long key) => new() { DateValue = (int)(key / Day), TimeValue = (int)(key % Day) };

    public static LocalDate? Date(SqliteDataReader reader, int i) => reader.IsDBNull(i) ? null : Date(reader.GetInt64(i));

    public static Uid? Uid(SqliteDataReader reader, int i) => reader.IsDBNull(i) ? null : Telbezo.Data.Uid.Parse(reader.GetString(i));
}
