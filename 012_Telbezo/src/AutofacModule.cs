/*
 * Adds the WPF client's own container registrations: one memory cache, the app-update manager and
 * its two session modules, the shell view model, and the shell components container. Nothing is
 * registered unless the builder carries app metadata marked as WPF. The container's loose object
 * properties are filled from named registrations made elsewhere.
 */
using Autofac;
using Autofac.Core;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Session;
using IModule = Telbezo.Infrastructure.IModule;

namespace Telbezo;

public class AutofacModule : Autofac.Module
{
  protected override void Load(ContainerBuilder builder)
  {
    // If "AppMetadata" is present but holds another type, the cast throws. If the key is missing
    // or IsWpf is false, the whole block is skipped.
    if (builder.Properties.TryGetValue("AppMetadata", out var appMetadata) &&
        ((Common.Configuration.AppMetadata)appMetadata).IsWpf)
    {
      // One cache instance is created here, and every resolve of IMemoryCache shares it.
      var memCache = new MemoryCache(new MemoryCacheOptions());
      builder.RegisterInstance(memCache).As<IMemoryCache>();
      // The dispose module is tagged with the Closing session level and the initialize module with
      // Login, so each one belongs to that stage of the session.
      builder.RegisterType<AppUpdate.AppUpdateManagerDisposeModule>()
          .WithMetadata<ModuleMetadata>(x =>
              x.For(m => m.Level, SessionLevel.Closing))
          .As<IModule>();
      builder.RegisterType<AppUpdate.AppUpdateManagerInitializeModule>()
          .WithMetadata<ModuleMetadata>(x =>
              x.For(m => m.Level, SessionLevel.Login))
          .As<IModule>();

      // SingleInstance with both As and AsSelf means that resolving IAppUpdateManager or the
      // concrete type returns the same object.
      builder.RegisterType<AppUpdate.AppUpdateManager>()
         .As<IAppUpdateManager>()
         .SingleInstance()
         .AsSelf();

      builder.RegisterType<ShellViewModel>()
          .As<IShell>();

      // Each ResolvedParameter finds a property by its setter name, for example
      // "set_NavigationTabs", and fills it with the service registered under that name as object.
      // If a name has no registration, resolving fails. Decorations is filled from the name
      // "Decoration".
      builder.RegisterType<ShellComponentsContainer>()
          .WithProperty(new ResolvedParameter((pi, ctx) => pi.Member.Name == "set_NavigationTabs", (pi, ctx) => ctx.ResolveNamed("NavigationTabs", typeof(object))))
          .WithProperty(new ResolvedParameter((pi, ctx) => pi.Member.Name == "set_NavigationQat", (pi, ctx) => ctx.ResolveNamed("NavigationQat", typeof(object))))
          .WithProperty(new ResolvedParameter((pi, ctx) => pi.Member.Name == "set_NavigationScope", (pi, ctx) => ctx.ResolveNamed("NavigationScope", typeof(object))))
          .WithProperty(new ResolvedParameter((pi, ctx) => pi.Member.Name == "set_Decorations", (pi, ctx) => ctx.ResolveNamed("Decoration", typeof(object))))
          .WithProperty(new ResolvedParameter((pi, ctx) => pi.Member.Name == "set_Display", (pi, ctx) => ctx.ResolveNamed("Display", typeof(object))))
          .WithProperty(new ResolvedParameter((pi, ctx) => pi.Member.Name == "set_CurrentLeft", (pi, ctx) => ctx.ResolveNamed("CurrentLeft", typeof(object))))
          .WithProperty(new ResolvedParameter((pi, ctx) => pi.Member.Name == "set_CurrentTop", (pi, ctx) => ctx.ResolveNamed("CurrentTop", typeof(object))))
          .AsSelf();
    }
    // Runs whether or not the WPF block ran.
    base.Load(builder);
  }
}
