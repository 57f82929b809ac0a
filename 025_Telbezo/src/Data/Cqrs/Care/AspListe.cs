using System.IO.Compression;

namespace Telbezo.Data.Cqrs.Care;

public sealed partial class AspListe
{
    /// <summary>
    /// Reads an asp.zip: its first entry holds the serialized list (see AspReader.Write in
    /// Telbezo.Medi). The stream is read to its end but not closed.
    /// </summary>
    public static AspListe Load(Stream stream)
    {
        using var zip = new ZipArchive(stream, ZipArchiveMode.Read, leaveOpen: true);
        using var entry = zip.Entries[0].Open();
        return Parser.ParseFrom(entry);
    }
}
