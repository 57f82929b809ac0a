// Stand-in for api2: the documents of a tenant (photos, PDFs) and the parts of those still being uploaded.
using Google.Protobuf;
using Microsoft.Data.Sqlite;
using Telbezo.Data;
using Telbezo.Data.Cqrs.Documents;

namespace Api2.Store;

/// <summary>
/// Table document_part holds the UploadDocumentPartCommands of a document until all have come,
/// table document the joined document: its Metadata (subject, type, name, dates, description),
/// who entered it and its bytes.
/// </summary>
public class DocumentStore(SqliteConnection connection)
{
    public static void CreateTables(SqliteConnection connection)
    {
        using var cmd = connection.CreateCommand();
        cmd.CommandText = """
            CREATE TABLE IF NOT EXISTS document_part (document_id TEXT NOT NULL, nr INTEGER NOT NULL, value BLOB NOT NULL,
                PRIMARY KEY (document_id, nr));
            CREATE TABLE IF NOT EXISTS document (id TEXT PRIMARY KEY, subject_id TEXT, entry_by_id TEXT, entry_at INTEGER,
                meta BLOB NOT NULL, content BLOB NOT NULL);
            """;
        cmd.ExecuteNonQuery();
    }

    public record Document(Uid Id, Uid? EntryById, LocalDate? EntryAt, Metadata Meta, byte[] Content);

    /// <summary>
    /// Keeps the part (a part sent again takes the place of the former one) and answers all parts
    /// of its document so far, by number.
    /// </summary>
    public UploadDocumentPartCommand[] AddPart(UploadDocumentPartCommand part)
    {
        using (var cmd = connection.CreateCommand())
        {
            cmd.CommandText = "INSERT OR REPLACE INTO document_part (document_id, nr, value) VALUES ($id, $nr, $value)";
            cmd.Parameters.AddWithValue("$id", DateKey.Of(part.Id));
            cmd.Parameters.AddWithValue("$nr", part.Nr);
            cmd.Parameters.AddWithValue("$value", part.ToByteArray());
            cmd.ExecuteNonQuery();
        }

        using var query = connection.CreateCommand();
        query.CommandText = "SELECT value FROM document_part WHERE document_id = $id ORDER BY nr";
        query.Parameters.AddWithValue("$id", DateKey.Of(part.Id));
        var parts = new List<UploadDocumentPartCommand>();
        using var reader = query.ExecuteReader();
        while (reader.Read()) parts.Add(UploadDocumentPartCommand.Parser.ParseFrom((byte[])reader[0]));
        return parts.ToArray();
    }

    /// <summary>
    /// Stores the joined document and drops its parts.
    /// </summary>
    public void Save(Uid id, Metadata meta, byte[] content, Uid? entryById, LocalDate entryAt)
    {
        using var tx = connection.BeginTransaction();
        using var cmd = connection.CreateCommand();
        cmd.Transaction = tx;
        cmd.CommandText = """
            INSERT INTO document (id, subject_id, entry_by_id, entry_at, meta, content) VALUES ($id, $subject, $entryBy, $entryAt, $meta, $content);
            DELETE FROM document_part WHERE document_id = $id;
            """;
        cmd.Parameters.AddWithValue("$id", DateKey.Of(id));
        cmd.Parameters.AddWithValue("$subject", DateKey.Of(meta.SubjectId));
        cmd.Parameters.AddWithValue("$entryBy", DateKey.Of(entryById));
        cmd.Parameters.AddWithValue("$entryAt", DateKey.Of(entryAt));
        cmd.Parameters.AddWithValue("$meta", meta.ToByteArray());
        cmd.Parameters.AddWithValue("$content", content);
        cmd.ExecuteNonQuery();
        tx.Commit();
    }

    public Document? Find(Uid id)
    {
        using var cmd = connection.CreateCommand();
        cmd.CommandText = "SELECT id, entry_by_id, entry_at, meta, content FROM document WHERE id = $id";
        cmd.Parameters.AddWithValue("$id", DateKey.Of(id));
        using var reader = cmd.ExecuteReader();
        return reader.Read()
            ? new Document(DateKey.Uid(reader, 0)!, DateKey.Uid(reader, 1), DateKey.Date(reader, 2),
                Metadata.Parser.ParseFrom((byte[])reader[3]), (byte[])reader[4])
            : null;
    }
}
