/*
 * Registers the navigation module's components with Autofac, but only when the builder carries an
 * "AppMetadata" property whose IsWpf flag is set; otherwise only the base load runs. One
 * NavigationDisplayRepository, named "displayRepository_main", is shared by everything else here.
 * The left and top current repositories wrap it, and the display and decorations view models
 * receive it through named parameters. Each view model is registered as a named object, so a
 * consumer resolves it by names such as "CurrentLeft", "CurrentTop", "NavigationScope", "Display"
 * or "Decoration".
 */
using Autofac;
using Autofac.Core;
using Telbezo.Common.Configuration;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Navigation;
using IModule = Telbezo.Infrastructure.IModule;

namespace Telbezo.Module.Navigation;

public class AutofacModule : Autofac.Module
{
    #region Methods

    protected override void Load(ContainerBuilder builder)
    {
        // The cast assumes the stored property is an AppMetadata. A value of any other type throws
        // InvalidCastException instead of skipping the registrations.
        if (builder.Properties.TryGetValue(
                "AppMetadata",
                out var o)
            && ((AppMetadata)o).IsWpf)
        {
            // The module is exposed as IModule with Level metadata set to SessionLevel.Navigation,
            // so a consumer that picks modules by session level finds it at that level.
            builder.RegisterType<ModuleNavigation>()
                .WithMetadata<ModuleMetadata>(
                    am =>
                        am.For(
                            m => m.Level,
                            Infrastructure.Session.SessionLevel.Navigation))
                .As<IModule>();

            // SingleInstance keeps one left repository per container. Every CurrentLeftViewModel
            // resolved later shares the same display list, and the mediator subscription in the
            // base constructor happens only once.
            builder.RegisterType<CurrentLeftDisplayRepository>()
                .WithParameter(ResolvedParameter.ForNamed<IDisplayRepository>("displayRepository_main"))
                .Named<IDisplayRepository>("displayRepository_currentLeft")
                .SingleInstance();

            builder.RegisterType<CurrentTopDisplayRepository>()
                .WithParameter(ResolvedParameter.ForNamed<IDisplayRepository>("displayRepository_main"))
                .Named<IDisplayRepository>("displayRepository_current2")
                .SingleInstance();

            builder.RegisterType<CurrentLeftViewModel>()
                .WithParameter(ResolvedParameter.ForNamed<IDisplayRepository>("displayRepository_currentLeft"))
                .Named<object>("CurrentLeft");

            // Registered both as ICurrent<NavScope> and as its own type on one shared instance.
            // CurrentNavigationScopeViewModel, which asks for the concrete type, and ICurrent
            // consumers therefore see the same current scope.
            builder.RegisterType<CurrentNavigationScope>()
                .As<ICurrent<NavScope>>()
                .AsSelf()
                .SingleInstance();

            builder.RegisterType<CurrentNavigationScopeViewModel>()
                .Named<object>("NavigationScope");

            builder.RegisterType<CurrentTopViewModel>()
                .WithParameter(ResolvedParameter.ForNamed<IDisplayRepository>("displayRepository_current2"))
                .Named<object>("CurrentTop");

            // Resolves the main repository's decorations (DisplayRepositoryDecorationsOfMain,
            // registered by the infrastructure module under the same name).
            builder.RegisterType<DecorationsViewModel>()
                .WithParameter(ResolvedParameter.ForNamed<IDisplayRepositoryDecorations>("displayRepository_main"))
                .Named<object>("Decoration");

            builder.RegisterType<DisplayViewModel>()
                .WithParameter(ResolvedParameter.ForNamed<IDisplayRepository>("displayRepository_main"))
                .Named<object>("Display");

            // This registration can come after the ones that name it, because named parameters are
            // looked up when a component is resolved, not when it is registered.
            builder.RegisterType<NavigationDisplayRepository>()
                .Named<IDisplayRepository>("displayRepository_main")
                .SingleInstance();

            builder.RegisterType<NavigationQatViewModel>()
                .Named<object>("NavigationQat");

            builder.RegisterType<NavigationTabsViewModel>()
                .Named<object>("NavigationTabs");

            // Registered only under its own type. DisplayViewModel takes it as
            // Lazy<LogoutViewModel>, which Autofac builds for any registered type.
            builder.RegisterType<LogoutViewModel>();
        }

        base.Load(builder);
    }

    #endregion
}
