/*
 * Builds one static configuration and uses it to set up Serilog logging, read hosting URLs and
 * load a PEM certificate for the derived program. GetCert passes the configured path to LoadCert,
 * which pairs the certificate with a key file in a sibling "keys" folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using Serilog;
using Telbezo.Feature;
using Telbezo.Utils.Logging;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Telbezo.Utils.Web;

public abstract class ProgramBase<TStartup> where TStartup : class
{
    /// <summary>
    /// Later sources override earlier ones: the required appsettings.json, then the optional
    /// per-environment file (Production when ASPNETCORE_ENVIRONMENT is unset), then environment
    /// variables.
    /// </summary>
    public static IConfiguration Configuration { get; } = new ConfigurationBuilder()
        .SetBasePath(Path.GetDirectoryName(AppContext.BaseDirectory))
        .AddJsonFile("appsettings.json", optional: false, reloadOnChange: true)
        .AddJsonFile(
            $"appsettings.{Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT") ?? "Production"}.json",
            optional: true)
        .AddEnvironmentVariables()
        .Build();

    protected static void InitLogging()
    {
        Log.Logger = new LoggerConfiguration()
            .ReadFrom.Configuration(Configuration)
            .ConfigureFeature()
#pragma warning disable CA2000 // Dispose objects before losing scope
            .ConfigureExceptionless(Configuration?.GetSection("Exceptionless")?.GetValue<string>("ApiKey"), Constants.IgnoreAspNetCoreLogging)
#pragma warning restore CA2000 // Dispose objects before losing scope
            .CreateLogger();
        FeatureUsage.Log(new FeatureUsage("Init " + Assembly.GetEntryAssembly().GetName().Name));
    }

    protected static string[] GetUrls(IConfiguration configuration)
    {
        // Hosting:Url wins over Hosting:Urls; splitting does not trim, so "a, b" gives " b" with a
        // leading space.
        var res = configuration.GetSection("Hosting").GetValue<string>("Url");
        if (string.IsNullOrEmpty(res))
            res = configuration.GetSection("Hosting").GetValue<string>("Urls");

        if (string.IsNullOrEmpty(res))
        {
            return Array.Empty<string>();
        }

        return res.Split(",");
    }

    protected static X509Certificate2 GetCert(IConfiguration configuration)
    {
        X509Certificate2? cert = null;
        var certFile = configuration.GetSection("Hosting").GetValue<string>("Cert");
        // An unset Hosting:Cert returns null silently; a failed load warns and also returns null.
        if (!string.IsNullOrEmpty(certFile))
        {
            cert = LoadCert(certFile, true);
            if (cert == null)
            {
                Log.Warning($"failed to load certFile {certFile}");
            }
        }

        return cert;
    }

    private static X509Certificate2? LoadCert(string certFile, bool withPrivateKey)
    {
        X509Certificate2 cert;
        try
        {
            cert = X509Certificate2.CreateFromPem(File.ReadAllText(certFile));
        }
        catch (Exception e)
        {
            Log.Error(e, nameof(LoadCert));
            return null;
        }
        // For /app/certs/site.pem the key is /app/keys/site.key: the certificate folder's parent
        // plus "keys", and the file name minus its last four characters plus ".key".
        var keyDir = Path.Combine(new FileInfo(certFile).Directory?.Parent?.FullName ?? string.Empty, "keys");
        var keyProj = new FileInfo(certFile).Name;
        var keyFile = Path.Combine(keyDir,keyProj[..^4] + ".key");
        // Without the key file, or outside the validity window by local time, null is returned
        // even when withPrivateKey is false.
        if (File.Exists(keyFile) && cert.NotAfter >= DateTime.Now && cert.NotBefore <= DateTime.Now)
        {
            if (withPrivateKey == true)
            {
                try
                {
                    cert = X509Certificate2.CreateFromPemFile(certFile, keyFile);
                }
                catch (Exception e)
                {
                    Log.Error(e, nameof(LoadCert));
                    return null;
                }
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    // On Windows the certificate and key are exported to an in-memory PFX with an
                    // empty password and loaded again.
                    cert = new X509Certificate2(cert.Export(X509ContentType.Pfx, ""));
                }
            }

            return cert;
        }

        return null;
    }
}
