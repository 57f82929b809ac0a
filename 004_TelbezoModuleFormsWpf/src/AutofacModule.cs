/*
 * Registers with Autofac the form collection visitors of this assembly under the shared
 * IFormCollectionVisitor service, plus one report command that is resolved by name.
 */
using Autofac;
using Telbezo.Data.Forms;
using Telbezo.Module.Forms.Wpf.Biographies;
using Telbezo.Module.Forms.Wpf.Delegations;
using Telbezo.Module.Forms.Wpf.Onkologisch;
using Telbezo.Module.Forms.Wpf.Palliativ;
using Telbezo.Module.Forms.Wpf.Psychochecks;
using Telbezo.Infrastructure.XReport;
using ShowDelegationCommand = Telbezo.Module.Forms.Wpf.Delegations.ShowDelegationCommand;
using Telbezo.Module.Forms.Wpf.Ratings;
namespace Telbezo.Module.Forms.Wpf
{
public class AutofacModule : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        // Registering several types as the same service lets a consumer resolve all of them as
        // IEnumerable<IFormCollectionVisitor>. Resolving a single instance returns the last
        // registration.
        builder.RegisterType<PalliativDataCollectionVisitor>().As<IFormCollectionVisitor>();
        builder.RegisterType<PaediatricPalliativDataCollectionVisitor>().As<IFormCollectionVisitor>();
        builder.RegisterType<BiographyCollectionVisitor>().As<IFormCollectionVisitor>();
        builder.RegisterType<BradenCollectionVisitor>().As<IFormCollectionVisitor>();
        builder.RegisterType<PsychocheckCollectionVisitor>().As<IFormCollectionVisitor>();
        builder.RegisterType<OncologicalDataCollectionVisitor>().As<IFormCollectionVisitor>();
        builder.RegisterType<DelegationCollectionVisitor>().As<IFormCollectionVisitor>();
        // The command is keyed by the string ShowDelegation, so it must be resolved through that
        // name and not by type alone.
        builder.RegisterType<ShowDelegationCommand>().Named<IXReportCommand>("ShowDelegation");

        base.Load(builder);
    }
}
}
