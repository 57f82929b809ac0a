using Microsoft.Extensions.Options;
using OpenIddict.Server;

namespace Telbezo.Identity.IdSrv.Wellatia;

/// <summary>
/// The profile of a wellatia (td13) user: the claims its tenant's api2 adds (see ProfileService).
/// </summary>
public class Td13ProfileService(IHttpClientFactory httpClientFactory,
                                IOptionsMonitor<OpenIddictServerOptions> oidcOptions,
                                IConfiguration configuration,
                                ILogger<ProfileService> logger)
    : ProfileService(httpClientFactory, oidcOptions, configuration, logger);
