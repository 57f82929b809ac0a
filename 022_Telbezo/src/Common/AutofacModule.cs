using Autofac;
using Telbezo.Common.Services;
using Telbezo.Infrastructure.Cache;

namespace Telbezo.Common;

/// <summary>
/// Services every program shares: clock, cache and event aggregator. Registrations made by the
/// program itself win over these.
/// </summary>
public class AutofacModule : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterType<SystemClock>().As<ISystemClock>().SingleInstance().PreserveExistingDefaults();
        builder.RegisterType<MemoryCachingProvider>().As<ICachingProvider>().SingleInstance().PreserveExistingDefaults();
        builder.RegisterType<EventAggregator>().As<IEventAggregator>().InstancePerLifetimeScope().PreserveExistingDefaults();
    }
}
