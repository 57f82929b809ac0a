/*
 * Answers FIDO2 metadata lookups through a ConformanceMetadataService built over all registered
 * repositories, initializing it on the first lookup.
 */
using Fido2NetLib;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Telbezo.Identity.IdSrv.Metadata;

public class SimpleMetadataService2(IEnumerable<IMetadataRepository> repositories, ILogger<SimpleMetadataService2> logger) : IMetadataService
{
    private readonly ILogger<SimpleMetadataService2> _logger = logger;
    readonly ConformanceMetadataService _instance = new(repositories);

    public bool ConformanceTesting() => _instance.ConformanceTesting();

    public async Task<MetadataBLOBPayloadEntry?> GetEntryAsync(Guid aaguid, CancellationToken cancellationToken)
    {
        // Initialization happens on first use rather than in the constructor.
        if (!_instance.IsInitialized())
        {
            await _instance.InitializeAsync();
        }
        MetadataBLOBPayloadEntry? entry = await _instance.GetEntryAsync(aaguid);
        // Only a non-empty AAGUID with no matching entry is logged; the null entry is returned
        // either way.
        if (aaguid != Guid.Empty && entry == null)
        {
            _logger?.LogWarning("Metadata not found: {aaguid}", aaguid);
        }

        return entry;
    }
}
