/*
 * Registers one IInformationProviderFactory per lifetime scope. Each of its five delegates
 * resolves a named IInformationProvider for a different value type keyed by Uid, using the name
 * passed at call time.
 */
using Autofac;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Data.Poco;

public class AutofacModuleInfoProvider : Autofac.Module
{
    protected override void Load(ContainerBuilder containerBuilder)
    {
        containerBuilder.Register<IInformationProviderFactory>(ctx =>
        {
            // The delegates run after this registration callback returns, so they capture a
            // resolved IComponentContext instead of the temporary ctx.
            IComponentContext c = ctx.Resolve<IComponentContext>();
            return new InformationProviderFactory(
                n => c.ResolveNamed<IInformationProvider<string, Uid>>(n),
                n => c.ResolveNamed<IInformationProvider<long, Uid>>(n),
                n => c.ResolveNamed<IInformationProvider<Adm.Address, Uid>>(n),
                n => c.ResolveNamed<IInformationProvider<GroupInfo, Uid>>(n),
                n => c.ResolveNamed<IInformationProvider<LocalDate, Uid>>(n)
                );
        }).InstancePerLifetimeScope();
    }
}
