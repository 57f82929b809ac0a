/*
 * Serves FIDO2 authenticator metadata from a JSON resource embedded in the assembly instead of a
 * downloaded metadata BLOB. GetBLOBAsync loads the entries into a dictionary keyed by AAGUID the
 * first time it finds the dictionary empty, and wraps them in a fresh payload each time.
 * GetMetadataStatementAsync calls GetBLOBAsync before its first lookup and then finds statements
 * by AAGUID in that same dictionary.
 */
using Fido2NetLib;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;


namespace Telbezo.Identity.IdSrv.Metadata
{
    // Load all metadata at once from a single big JSON file:
    public class Fido2MetadataRepository : IMetadataRepository
    {
        /// <summary>
        /// Keyed by AAGUID and shared by all lookups once filled.
        /// </summary>
        protected readonly IDictionary<Guid, MetadataBLOBPayloadEntry> _entries;
        protected MetadataBLOBPayload _toc;
        /// <summary>
        /// Stays null, so the payload's NextUpdate formats to an empty string.
        /// </summary>
        protected readonly DateTime? _cacheUntil;
        private readonly ILogger<Fido2MetadataRepository>? _logger;

        public Fido2MetadataRepository(ILogger<Fido2MetadataRepository>? logger)
        {
            _entries = new Dictionary<Guid, MetadataBLOBPayloadEntry>();
            _cacheUntil = null;
            _logger = logger;
        }

        /// <summary>
        /// Returns null when the entry has no AAGUID or its AAGUID is not among the loaded entries.
        /// </summary>
        public async Task<MetadataStatement?> GetMetadataStatementAsync(MetadataBLOBPayloadEntry entry)
        {
            if (_toc == null)
            {
                await GetBLOBAsync();
            }
            if (entry.AaGuid is Guid guid && _entries.ContainsKey(guid)) return _entries[guid].MetadataStatement;

            return null;
        }

        /// <summary>
        /// The payload and cancellation token are not used; the lookup goes only through the
        /// entry's AAGUID.
        /// </summary>
        public Task<MetadataStatement> GetMetadataStatementAsync(MetadataBLOBPayload toc, MetadataBLOBPayloadEntry entry, CancellationToken cancellationToken = default)
        {
            return GetMetadataStatementAsync(entry);
        }

        public static async Task FillFromEmbedded(IDictionary<Guid, MetadataBLOBPayloadEntry> entries)
        {
            // The resource name is the class namespace followed by "Fido2Metadata.json"; if no
            // such resource exists, nothing is added.
            using var resourceStream = typeof(Fido2MetadataRepository).Assembly.GetManifestResourceStream($"{typeof(Fido2MetadataRepository).Namespace}.Fido2Metadata.json");
            if (resourceStream is null)
                return;

            using var sr = new StreamReader(resourceStream!);
            var json = await sr.ReadToEndAsync();

            // A parse error, a null AAGUID or a duplicate AAGUID is caught here; the method
            // returns normally and keeps the entries added before it.
            try
            {
                var payload = JsonSerializer.Deserialize<MetadataBLOBPayload>(json);
                foreach (var entry in payload.Entries)
                {
                    // Entries without a statement get a minimal one with the same AAGUID, so
                    // lookups for them return a non-null statement.
                    if (entry.MetadataStatement == null)
                    {
                        entry.MetadataStatement = new MetadataStatement
                        {
                            AaGuid = entry.AaGuid,
                            Description = string.Empty
                        };
                    }

                    entries.Add(entry.AaGuid!.Value, entry);
                }
            }
            catch (Exception e)
            {
#pragma warning disable CS0168 // Variable is declared but never used
                string err = e.Message;
#pragma warning restore CS0168 // Variable is declared but never used
            };

        }
        public async Task<MetadataBLOBPayload> GetBLOBAsync(CancellationToken cancellationToken = default)
        {
            // Loads only while the dictionary is empty, so a missing or empty resource leads to a
            // new attempt on every call.
            if (_entries.Any() == false)
            {
                await FillFromEmbedded(_entries);
            }


            // Rebuilt on every call from the current entries, with Number 1 and an empty
            // NextUpdate.
            _toc = new MetadataBLOBPayload
            {
                Entries = _entries.Select(o => o.Value).ToArray(),
                NextUpdate = $"{_cacheUntil:yyyy-MM-dd}",
                LegalHeader = "Static FAKE",
                Number = 1
            };
            return _toc;
        }
    }
}
