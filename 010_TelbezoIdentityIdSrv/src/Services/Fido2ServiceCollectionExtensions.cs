/*
 * Registers one Fido2Configuration, filled by the caller, and a singleton IFido2 built on it.
 */
using Fido2NetLib;

namespace Telbezo.Identity.IdSrv.Services;

/// <summary>Registers the Fido2 library (IFido2) with its configuration.</summary>
public static class Fido2ServiceCollectionExtensions
{
    public static IServiceCollection AddFido2(this IServiceCollection services, Action<Fido2Configuration> configure)
    {
        var configuration = new Fido2Configuration();
        // configure runs once, at registration time, and not per request.
        configure(configuration);
        services.AddSingleton(configuration);
        // The metadata service is optional; GetService gives null when none is registered.
        services.AddSingleton<IFido2>(sp => new Fido2(configuration, sp.GetService<IMetadataService>()));
        return services;
    }
}
