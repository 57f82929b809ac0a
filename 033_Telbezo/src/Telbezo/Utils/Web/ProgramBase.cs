/*
 * Runs an ASP.NET Core web host through a fixed sequence of overridable steps. Run builds
 * configuration first, then the Serilog logger from it, then host settings and services, and after
 * Build the request pipeline, so each step can read what the earlier ones set. Subclasses override
 * the virtual steps to add their own setup. Any exception from startup or from app.Run is logged
 * as fatal, and the logger is flushed in every case.
 */
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.HttpsPolicy;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Sentry;
using Sentry.AspNetCore;
using Serilog;
using ILogger = Serilog.ILogger;

namespace Telbezo.Utils.Web;

public abstract class ProgramBase
{
    public void Run(string[] args)
    {
        try
        {
            var builder = WebApplication.CreateBuilder(args);

            ConfigureConfiguration(builder.Configuration);
            // The logger is created before the host and services steps, so the Log.Debug call in
            // ConfigureHostBuilder already goes to the configured sinks.
            ConfigureLogger(builder.Configuration);
            ConfigureHostBuilder(builder);
            ConfigureServices(builder.Services, builder.Configuration);

            var app = builder.Build();

            ConfigureApplication(app, builder.Configuration, app.Services);
            app.Run();
        }
        catch (Exception ex)
        {
            Log.Fatal(ex, "Application terminated unexpectedly");
        }
        finally
        {
            Log.CloseAndFlush();
        }
    }

    public virtual void ConfigureHostBuilder(IHostApplicationBuilder builder)
    {
        // Only a WebApplicationBuilder has a WebHost to configure; any other builder is left
        // unchanged.
        if (builder is not WebApplicationBuilder wab) return;

        // Run from the build output (dotnet run) outside Development, the static web assets of
        // the framework (_framework/blazor.web.js), the Razor libraries (_content/...) and the
        // scoped CSS bundle come only through their build manifest; without this they answer
        // with empty bodies. A published app has no such manifest and is left as it is.
        wab.WebHost.UseStaticWebAssets();

        var configuration = builder.Configuration;
        // When Hosting:Url is set it replaces the default listen URLs; when it is absent or empty,
        // the host keeps its own defaults.
        var url = configuration.GetSection("Hosting").GetValue<string>("Url");
        if (url?.Length > 0)
        {
            wab.WebHost.UseUrls(url);
            Log.Debug("using " + url);
        }

        // Sentry is enabled only when Sentry:Dsn is non-empty, and ConfigureLogger adds its
        // Serilog sink under the same condition; a TracesSampleRate of 0.2 samples about one
        // transaction in five.
        var dsn = configuration.GetSection("Sentry")?.GetValue<string>("Dsn");
        if (!string.IsNullOrEmpty(dsn))
        {
            wab.WebHost.UseSentry(o =>
            {
                o.MinimumBreadcrumbLevel = LogLevel.Debug;
                o.MinimumEventLevel = LogLevel.Warning;
                o.TracesSampleRate = 0.2;
            });
        }
    }

    public virtual void ConfigureConfiguration(ConfigurationManager configuration)
    {
        // Files are read from the executable's directory, whatever the working directory is.
        // appsettings.json is required and reloads on change. The environment file is optional and
        // falls back to Production when ASPNETCORE_ENVIRONMENT is unset. Environment variables are
        // added last, so they override both files.
        configuration
            .SetBasePath(Path.GetDirectoryName(AppContext.BaseDirectory)!) // Diretorio do Executavel
            .AddJsonFile("appsettings.json", false, true)
            .AddJsonFile($"appsettings.{(Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT") ?? "Production")}.json",
                true)
            .AddEnvironmentVariables()
            .Build();
    }

    public virtual void ConfigureLogger(IConfiguration configuration)
    {
        var config = new LoggerConfiguration();
        string dsn = configuration.GetSection("Sentry")?.GetValue<string>("Dsn")!;

        // Sinks and levels from configuration are applied first; the Sentry sink is added on top
        // only when a DSN exists.
        config.ReadFrom.Configuration(configuration);
        if (!string.IsNullOrEmpty(dsn))
        {
            config = config.WriteTo.Sentry(o =>
            {
                o.Dsn = dsn;
                o.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Debug;
                o.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
            });
        }


        Log.Logger = config.CreateLogger();
    }

    public virtual void ConfigureServices(IServiceCollection services, IConfiguration configuration)
    {
        // AddWindowsService and AddSystemd let the same binary run as a Windows service or as a
        // systemd unit; each one takes effect only under its own host.
        services
            .AddSerilog()
            .AddWindowsService()
            .AddSystemd();

        // Keys are stored under keyPath/keys/<entry assembly name>, with keyPath defaulting to a
        // telbezo folder in CommonApplicationData. Because the application name is set, each
        // program keeps its own key ring, and cookies it protected stay readable across restarts.
        var keyPath = configuration.GetValue<string>("PersistKeysToFileSystem");
        if (string.IsNullOrEmpty(keyPath))
        {
            keyPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "telbezo");
        }

        var appName = Assembly.GetEntryAssembly()!.GetName().Name!;
        services
            .AddDataProtection()
            .SetApplicationName(appName)
            .PersistKeysToFileSystem(new DirectoryInfo(Path.Combine(keyPath, "keys", appName)));
    }

    public virtual void ConfigureApplication(WebApplication app, IConfiguration configuration, IServiceProvider services)
    {
        // A non-empty Hosting:VirtualPath becomes the PathBase, so the app can be served under
        // that prefix; it is added first so that every later middleware sees the stripped path.
        var virtualPath = configuration.GetSection("Hosting").GetValue<string>("VirtualPath") ?? string.Empty;
        if (!string.IsNullOrEmpty(virtualPath)) app.UsePathBase(new PathString(virtualPath));

        // Setting the scheme to https on every request makes generated links and redirect URIs use
        // https even when the request reached the app over plain HTTP.
        app.Use(async (ctx, next) =>
        {
            ctx.Request.Scheme = "https";
            await next();
        });

        // Configure the HTTP request pipeline.
        if (!app.Environment.IsDevelopment())
        {
            // The second argument creates a fresh service scope when /Error is re-executed; HSTS
            // headers are likewise sent only outside Development.
            app.UseExceptionHandler("/Error", true);
            app.UseHsts();
        }
    }
}
