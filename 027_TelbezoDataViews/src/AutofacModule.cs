/*
 * Registers this assembly's services with Autofac: the OnDemand data filler as a new instance per
 * resolve, the timing context provider as one shared instance, and the database settings provider
 * once per lifetime scope.
 */
using Autofac;

using Telbezo.Common.Interval;
using Telbezo.Common.Session;
using Telbezo.Data.Views.Components;
using Telbezo.Data.Settings;
using Telbezo.Data.Views.Components.Pages.Summaries;
using Telbezo.Module.Data.Services;

namespace Telbezo.Data.Views;

public class AutofacModule : Autofac.Module
{
	protected override void Load(ContainerBuilder builder)
	{
        builder.RegisterType<OnDemandDataFiller>()
            .As<IComponentDataFiller<OnDemand>>();

		builder.RegisterType<TimingContextProvider>()
            .As<ITimingContextProvider>().SingleInstance();

        builder.RegisterType<DbSettingsOfPrincipalProvider>()
            .As<IDbSettingsProvider>().InstancePerLifetimeScope();

        base.Load(builder);
	}
}
