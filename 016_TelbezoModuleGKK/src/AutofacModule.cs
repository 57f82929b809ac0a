/*
 * Registers the GKK client types with Autofac, but only when the builder carries an "AppMetadata"
 * property whose IsClient flag is set; otherwise nothing is registered. The article provider and
 * the new-messages observer are single shared instances. The navigation filler is offered as an
 * INavItemProvider.
 */
using Autofac;
using Telbezo.Common.Configuration;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Module.GKK.Bestellung;

namespace Telbezo.Module.GKK
{
    public class AutofacModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            if (builder.Properties.TryGetValue("AppMetadata", out var m) && ((AppMetadata)m).IsClient)
            {
                builder.RegisterType<GKKArtikelHistoryProvider>();

                builder.RegisterType<GKKArtikelProvider>().SingleInstance();

                builder.RegisterType<GKKBestellungEditStrategy>();
                builder.RegisterType<GKKBestellungEditViewModel>();

                // A second registration of the same type, so it can be resolved both as itself and
                // as the infrastructure base class.
                builder.RegisterType<GKKBestellungEditViewModel>().As<Telbezo.Infrastructure.GKK.GKKBestellungEditViewModelBase>();

                builder.RegisterType<GKKBestellungPrintStrategy>();

                builder.RegisterType<GKKBestellungViewModel>();

                builder.RegisterType<GKKMeldungViewModel>();

                builder.RegisterType<GKKNachrichtenViewModel>();

                builder.RegisterType<GKKSettingsViewModel>();

                builder.RegisterType<NavigationItemFillerGKK>().As<INavItemProvider>();

                builder.RegisterType<NewMessagesObserver>().SingleInstance();
            }
            
            base.Load(builder);
        }
    }
}
