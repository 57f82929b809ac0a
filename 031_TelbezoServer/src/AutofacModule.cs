/*
 * Registers the server's services with an Autofac container and sets how long each lives: some get
 * a new instance per resolve, some one per lifetime scope, and the timing context provider one for
 * the whole container. It wires the signing view model into the sign strategy and picks a named
 * data collector factory for it. It supplies a resolver that maps data collector type codes to
 * component types. Report commands are registered under string names, and a provider resolves them
 * by those names at run time.
 */
using System;
using System.Security.Claims;
using Autofac;
using Autofac.Core;
using Telbezo.Common.Interval;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Poco.RazorComponents.Care;
using Telbezo.Data.Settings;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.Care.Documentation;
using Telbezo.Infrastructure.XReport;
using Telbezo.Module.Care;
using Telbezo.Module.Data.Services;
using Telbezo.Server.Commands;
using Telbezo.Server.Components.DataCollectors;
using Telbezo.Server.Components.Signing;
using Telbezo.Server.Pages.Team;
using Telbezo.Server.Services;

namespace Telbezo.Server
{
    public class AutofacModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // No lifetime is given, so Autofac builds a new instance on every resolve.
            _ = builder.RegisterType<EngagementsViewModel>();

            // One instance per lifetime scope, so consumers within the same scope share it.
            _ = builder.RegisterType<HasNewNotesStrategy>().InstancePerLifetimeScope();
            _ = builder.RegisterType<AuthenticationStateProviderAsTelbezoPrincipal>()
                .As<IAuthenticationContext>().InstancePerLifetimeScope();
            // PersonenstammblattScope (and the other scopes that check permissions) asks for it
            _ = builder.RegisterType<ContextPolicyClient>().As<IContextPolicyClient>();

            // Any constructor parameter of type DocumentationEditViewModel is filled by resolving
            // SignStrategyComponentEditViewModel in its place, so the strategy works on the
            // signing variant of the view model.
            _ = builder.RegisterType<SignStrategy>()
                .WithParameter((pi, ctx) => pi.ParameterType == typeof(DocumentationEditViewModel),
                    (_, ctx) => ctx.Resolve<SignStrategyComponentEditViewModel>());

            // The IDataCollectorFactory constructor argument comes from the registration named
            // "Std" rather than the default registration of that interface.
            _ = builder.RegisterType<SignStrategyComponentEditViewModel>()
                .WithParameter(ResolvedParameter.ForNamed<IDataCollectorFactory>("Std"));

            // The resolver turns a type code into a component type, and null means there is no
            // component for that code. For example, "VBP" yields DCBloodPressureComponent, while
            // "BP", "Spans" and any unlisted code all yield null.
            _ = builder.Register(sp => new DataCollectorTypeResolver((type) =>
            {
                return type switch
                {
                    "_Note" => typeof(DCNoteComponent),
                    "_T" => typeof(DCTimeComponent),
                    "Spans" => null,
                    "Span" => typeof(DCSpan),
                    "BP" => null,
                    "BT" => null,
                    "AG" => null,
                    "PD" => null,
                    "MK" => null,
                    "LP" => null,
                    "T" => null,
                    "VBG" => typeof(DCBloodGlucoseLevelComponent),
                    "VBP" => typeof(DCBloodPressureComponent),
                    "VT" => typeof(VBodyTemperatureComponent),
                    "VHR" => typeof(DCHeartRateComponent),
                    "VO" => typeof(DCOxygenSaturationComponent),
                    "VR" => typeof(DCRespiratoryRateComponent),
                    "VW" => typeof(DCWeightComponent),
                    _ => null,
                };
            }));

            _ = builder.RegisterType<TimeMessageInitializer>().As<IDocumentationMessageInitializer>();

            _ = builder.RegisterType<LogoutStrategy>().As<ILogoutStrategy>();

            // Commands are keyed by the name string, not by the class name: "ChangePinRNote"
            // resolves SigningScopePinCommand. Each is built fresh per resolve.
            _ = builder.RegisterType<CreateRNoteCommand>().Named<IXReportCommand>("CreateRNote");
            _ = builder.RegisterType<EditRNoteCommand>().Named<IXReportCommand>("EditRNote");
            _ = builder.RegisterType<RemoveRNoteCommand>().Named<IXReportCommand>("RemoveRNote");
            _ = builder.RegisterType<SignCommand>().Named<IXReportCommand>("Sign");
            _ = builder.RegisterType<ChangeSigningViewCommand>().Named<IXReportCommand>("ChangeSigningView");
            _ = builder.RegisterType<DokuSelectDateCommand>().Named<IXReportCommand>("DokuSelectDate");
            _ = builder.RegisterType<ViewDocsCommand>().Named<IXReportCommand>("ViewDocs");
            _ = builder.RegisterType<SigningScopePinCommand>().Named<IXReportCommand>("ChangePinRNote");


            // The lambda's context parameter must not be kept after the lambda returns, so
            // IComponentContext is resolved from it to get a context that the lookup delegate can
            // still use later.
            _ = builder.Register<XReportCommandProvider>(cc =>
            {
                var context = cc.Resolve<IComponentContext>();
                // The provider gets no busy controller. An unknown command name returns null
                // rather than throwing.
                return new XReportCommandProvider((IIsBusyController?)null, (name) =>
                {
                    return context.TryResolveNamed<IXReportCommand>(name, out var c) ? c : null;
                });
            })
                 .As<IXReportCommandProvider>();

            // The timing context provider is a single instance, so any state it keeps is shared by
            // every request and user.
            _ = builder.RegisterType<TimingContextProvider>().As<ITimingContextProvider>().SingleInstance();

            // One settings provider per lifetime scope.
            _ = builder.RegisterType<DbSettingsOfPrincipalProvider>().As<IDbSettingsProvider>().InstancePerLifetimeScope();

            // Lets the Autofac base class run its own loading after these registrations.
            base.Load(builder);
        }
    }
}
