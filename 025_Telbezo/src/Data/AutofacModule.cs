/*
 * Registers data-layer services with an Autofac container builder. The client-only services are
 * added only when the builder's properties hold an "AppMetadata" entry whose IsClient is true. The
 * setting service, note data filler and policy are registered in every case. The client branch
 * also registers three factory delegates that look up data collectors, collector definitions and
 * couplers from the component context when called, so callers can choose implementations by name
 * or by type.
 */
using Autofac;
using Autofac.Core;
using Telbezo.Common;
using Telbezo.Common.Configuration;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.LVCode.HKP;
using Telbezo.Data.LVCode.MKKP;
using Telbezo.Data.Read.Cache;
using Telbezo.Data.Setting;
using Telbezo.Data.Standards;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Care.Documentation;
using Telbezo.Infrastructure.Notes;

namespace Telbezo.Data
{
    public class AutofacModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // When the property is absent, the client block is skipped without an error.
            if (builder.Properties.TryGetValue("AppMetadata", out object? appMetadataObj))
            {
                // The cast assumes the value stored under this key is an AppMetadata; a value of
                // another type would throw InvalidCastException here.
                AppMetadata appMetadata = (AppMetadata)appMetadataObj!;
                if (appMetadata.IsClient)
                {
                    // PreserveExistingDefaults keeps any earlier registration of this type as the
                    // default, so this one only acts as a fallback.
                    builder.RegisterType<UoWContextBuilder>().PreserveExistingDefaults();
                    // InstancePerLifetimeScope gives one cache to everything resolved within the
                    // same lifetime scope.
                    builder.RegisterType<SubjectTextCache>().As<ISubjectTextCache>().InstancePerLifetimeScope();
                    builder.RegisterType<NoteViewModelVisibilityChangedStrategy>();
                    builder.Register((ctx) => {
                        // The delegate keeps the resolved IComponentContext and calls it later,
                        // because the ctx parameter is only valid during this resolve.
                        var c = ctx.Resolve<IComponentContext>();
                        // Returns null instead of throwing when no collector is registered under
                        // the given name.
                        return new Func<string, IDataCollector?>((string name) => c.TryResolveNamed(name, typeof(IDataCollector), out object? collector) ? (IDataCollector)collector! : null);
                    });
                    builder.Register((ctx) => {
                        var c = ctx.Resolve<IComponentContext>();
                        return new Func<string, IDataCollectorDefinition?>((string name) => c.TryResolveNamed(name, typeof(IDataCollectorDefinition), out object? collectorDefinition) ? (IDataCollectorDefinition)collectorDefinition! : null);
                    });
                    builder.Register((ctx) => {
                        var c = ctx.Resolve<IComponentContext>();
                        return new Func<Type, IDataCollectorsCoupler[]>((Type type) => {
                            // Builds the closed collection type at runtime. For a type T it
                            // becomes IEnumerable<IDataCollectorsCoupler<T>>, which Autofac fills
                            // with every coupler registered for T, or leaves empty if there are
                            // none.
                            Type collectionType = typeof(IEnumerable<>).MakeGenericType(typeof(IDataCollectorsCoupler<>).MakeGenericType(type));
                            var couplers = (System.Collections.IEnumerable)c.Resolve(collectionType);
                            // Casting each element to the non-generic interface lets callers
                            // handle couplers for any type the same way; the spread copies them
                            // into a new array.
                            return [.. couplers.Cast<IDataCollectorsCoupler>()];
                        });
                    });
                    builder.RegisterType<DataCollectorStandardsInitializer>();
                    // The two factories share one interface and differ only by the names "Std" and
                    // "Definition".
                    builder.RegisterType<DataCollectorFactory>().Named<IDataCollectorFactory>("Std");
                    builder.RegisterType<DataCollectorDefinitionFactory>().Named<IDataCollectorFactory>("Definition");
                    // Several initializers and cleaners are registered as the same interface.
                    // Resolving an IEnumerable of it yields all of them, while a single resolve
                    // yields the last one registered.
                    builder.RegisterType<HausbesuchDocumentationMessageInitializer>().As<IDocumentationMessageInitializer>();
                    builder.RegisterType<HausbesuchRatingService>();
                    builder.RegisterType<MKKPEinsatzRatingService>();
                    builder.RegisterType<MKKPEinsatzDocumentationMessageInitializer>().As<IDocumentationMessageInitializer>();
                    builder.RegisterType<DoneAtDocumentationMessageInitializer>().As<IDocumentationMessageInitializer>();
                    builder.RegisterType<TimeDocumentationMessageInitializer>().As<IDocumentationMessageInitializer>();
                    builder.RegisterType<NoteDocumentationMessageInitializer>().As<IDocumentationMessageInitializer>();
                    builder.RegisterType<DoneAtDocumentationMessageCleaner>().As<IDocumentationMessageCleaner>();
                    builder.RegisterType<NoteDocumentationMessageCleaner>().As<IDocumentationMessageCleaner>();
                    // SingleInstance gives one provider per container, and
                    // PreserveExistingDefaults leaves an earlier registration as the default.
                    builder.RegisterType<Telbezo.Common.Interval.TimingContextProvider>().As<Telbezo.Common.Interval.ITimingContextProvider>().SingleInstance().PreserveExistingDefaults();
                    // Built by a lambda that resolves each of the five dependencies explicitly;
                    // resolving fails if any of them is unregistered.
                    builder.Register((ctx) => new Services.DocumentationUoW(ctx.Resolve<IUnitOfWorkManager>(), ctx.Resolve<ISystemClock>(), ctx.Resolve<Data.InformationProvider.IInformationProviderFactory>(), ctx.Resolve<Telbezo.Common.Interval.ITimingContextProvider>(), ctx.Resolve<Microsoft.Extensions.Logging.ILogger<Telbezo.Data.Services.DocumentationUoW>>())).As<Services.IDocumentationUoW>();
                    builder.RegisterType<StandardTasksSearchStrategy>();
                    // The Lazy<ICurrent<Uid>> constructor argument is taken from the registration
                    // named "current_standardtask" rather than the default one.
                    builder.RegisterType<FlyoutCurrentStandardTasks>().WithParameter(ResolvedParameter.ForNamed<Lazy<Infrastructure.ICurrent<Uid>>>("current_standardtask"));
                }
            }

            // These three registrations apply whether or not the application is a client.
            builder.RegisterType<SettingService>().As<ISettingService>();
            builder.RegisterType<NoteViewModelDataFiller>();
            builder.RegisterType<Telbezo.Data.Policy.TdPolicy>().As<Telbezo.Common.Policy.IPolicy>();

            base.Load(builder);
        }
    }
}
