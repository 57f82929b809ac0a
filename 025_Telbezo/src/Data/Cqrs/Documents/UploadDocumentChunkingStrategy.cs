/*
 * Splits a document's bytes into UploadDocumentPartCommand messages and puts them back together.
 * Part 0 carries only Metadata (subject, name, size, detected type, chunk count, SHA-256 hash),
 * and parts 1..n each carry the next slice of bytes. SplitAndSend reads a stream and sends parts
 * one at a time, sending part 0 last because the hash and chunk count are only known after
 * reading. Split builds every part in memory, and Merge reverses it and checks the hash.
 */
using System.Security.Cryptography;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Telbezo.Data.Documents;

namespace Telbezo.Data.Cqrs.Documents;

public class UploadDocumentChunkingMetadata
{
    public UploadDocumentChunkingMetadata(Uid? id, Uid subjectId, string name, IDocumentDescription? description)
    {
        Id = id;
        SubjectId = subjectId;
        Name = name;
        Description = description;
    }

    public Uid? Id { get; }

    public Uid SubjectId { get; }

    public string Name { get; }
    public IDocumentDescription? Description { get; }
}

public class UploadDocumentChunkingStrategy
{
    /// <summary>
    /// Each chunk is awaited before the next read, so parts reach the engine in order 1..n. The
    /// stream must support Length, which is used for Size and progress. An empty stream sends only
    /// part 0, with Chunks 0 and Type unset.
    /// </summary>
    public async Task SplitAndSend(ICmdQryEngine engine, UploadDocumentChunkingMetadata metadata, Stream data,
        int chunkSize = 0x80000, Action<int>? progress = null)
    {
        var cmd0 = new UploadDocumentPartCommand()
        {
            Nr = 0,
            Id = metadata.Id,
            Meta = new Metadata()
            {
                SubjectId = metadata.SubjectId,
                Date = metadata.Description?.Date,
                Name = metadata.Name ?? string.Empty,
                Size = (int)data.Length, // max 2 GB
                Timestamp = Timestamp.FromDateTimeOffset(DateTimeOffset.UtcNow),
                Description = metadata.Description
            }
        };
        var sendSize = 0;

        using (var sha256 = IncrementalHash.CreateHash(HashAlgorithmName.SHA256))
        {
            var nr = 1;
            var buffer = new byte[chunkSize];
            int size;
            while ((size = await data.ReadAsync(buffer, 0, chunkSize)) != 0)
            {
                if (nr == 1)
                {
                    // The type is read from the first buffer only, and the whole buffer is passed
                    // even when fewer than chunkSize bytes were read.
                    cmd0.Meta.Type = new DocumentContentAnalyser().GetDocumentTypeFromContent(buffer);
                }

                sha256.AppendData(buffer, 0, size);
                var cmd = new UploadDocumentPartCommand()
                {
                    Nr = nr,
                    Id = metadata.Id,
                    Chunk = ByteString.CopyFrom(buffer, 0, size)
                };

                await engine.ExecuteAsync(cmd); // sync runtime. wait till stored on db
                sendSize += size;
                
                nr++;
                
                if (progress != null)
                {
                    // The 100L keeps the product in long range. For example, 1,200,000 of
                    // 2,000,000 bytes gives 60. A zero Length never reaches here because the loop
                    // does not run.
                    var i= (int) (100L * sendSize / data.Length);
                    progress.Invoke(i);
                }
            }

            cmd0.Meta.Hash = ByteString.CopyFrom(sha256.GetHashAndReset());
            cmd0.Meta.Chunks = nr - 1;
            await engine.ExecuteAsync(cmd0);
        }
        
        
    }
    
    public UploadDocumentPartCommand[] Split(UploadDocumentChunkingMetadata metadata, byte[] data, int chunkSize = 0x8000)
    {
        // This is the number of chunks rounded up. For example, 70,000 bytes with 32,768 per chunk
        // gives 2 + 1 = 3, so the array holds 4 parts including part 0.
        var count = data.Length / chunkSize + (data.Length % chunkSize > 0 ? 1 : 0);

        var parts = new UploadDocumentPartCommand[count + 1];
        parts[0] =
            new UploadDocumentPartCommand()
            {
                Nr = 0,
                Id = metadata.Id,
                Meta = new Metadata()
                {
                    SubjectId = metadata.SubjectId,
                    Date = metadata.Description?.Date,
                    Name = metadata.Name ?? string.Empty,
                    Type = new DocumentContentAnalyser().GetDocumentTypeFromContent(data),
                    Chunks = count,
                    Hash = ByteString.CopyFrom(Hash(data)),
                    Size = data.Length, // max 2 GB
                    Timestamp = Timestamp.FromDateTimeOffset(DateTimeOffset.UtcNow),
                    Description = metadata.Description
                }
            };

        var off = data.Length;
        // off counts the bytes still left. The last chunk takes Math.Min(off, chunkSize), which is
        // 70,000 - 65,536 = 4,464 in the example above. Empty data adds no chunk parts.
        for (var i = 1; off > 0; off -= chunkSize, i++)
        {
            parts[i] =
                new UploadDocumentPartCommand()
                {
                    Nr = i,
                    Id = metadata.Id,
                    Chunk = ByteString.CopyFrom(data, (i - 1) * chunkSize, Math.Min(off, chunkSize))
                };
        }

        return parts;
    }

    /// <summary>
    /// parts[0] must be the metadata part, and the rest must be chunks in order, because they are
    /// copied one after another.
    /// </summary>
    public (Metadata Metadata, byte[] Data) Merge(UploadDocumentPartCommand[] parts)
    {
        var meta = parts[0].Meta;
        var data = new byte[meta.Size];
        var off = 0;
        foreach (var part in parts.Skip(1))
        {
            part.Chunk.CopyTo(data, off);
            off += part.Chunk.Length;
        }

        var hash = ByteString.CopyFrom(Hash(data));
        // The check is skipped when no hash was sent. A mismatch throws.
        if (meta.Hash?.Length > 0 && !hash.Equals(meta.Hash))
        {
            throw new Exception("Checksum: currupted data!");
        }

        return (parts[0].Meta, data);
    }

    public static byte[] Hash(byte[] file)
    {
        using (var sha256 = SHA256.Create())
        {
            return sha256.ComputeHash(file);
        }
    }
}
