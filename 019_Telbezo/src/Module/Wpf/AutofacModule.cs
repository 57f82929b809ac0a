/*
 * Registers the WPF services only when the builder carries AppMetadata with IsWpf set; otherwise
 * only the base registration runs. The update controller is a single instance, WpfModule is an
 * IModule tagged with the Upload session level, and edit contexts are swapped for ones that report
 * failed commits in a dialog.
 */
using Autofac;
using Autofac.Builder;
using Telbezo.Common.Configuration;
using Telbezo.Data.Services;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Infrastructure.Session;
using Telbezo.Module.Wpf.UnitOfWork;

namespace Telbezo.Module.Wpf;

/// <summary>
///     Autofac-Modul für WPF-Module
/// </summary>
public class AutofacModule : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        if (builder.Properties.TryGetValue(nameof(AppMetadata), out var i) &&
            i is AppMetadata { IsWpf: true })
        {
            builder.RegisterType<UpdateDataInfoController>().SingleInstance();

            builder.RegisterType<WpfModule>()
                .WithMetadata<ModuleMetadata>(am => am.For(m => m.Level, SessionLevel.Upload))
                .As<IModule>();

            builder.RegisterDecorator<UoWContextBuilder>((ctx, _, instance) =>
            {
                var dialogManager = ctx.Resolve<IDialogManager>();
                // The dialog manager is resolved once per decorated builder and shared by every
                // edit context it creates.
                instance = instance.Set((cache, engine, access) => new DataObjectEditContextWithDialog(cache, engine, access, dialogManager));
                return instance;
            });
        }

        base.Load(builder);
    }
}
