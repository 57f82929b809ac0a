/*
 * Registers the app's component-layer services with Autofac. These are view models, the notes and
 * authentication adapters, and signing view models with targeted constructor parameters. There is
 * also a lookup from data-collector codes to Blazor component types, plus named report commands
 * that a provider finds by name at run time.
 */
using Autofac;
using Telbezo.AppComponents.Pages.Team;
using Telbezo.AppComponents.Services;
using Telbezo.Common.Session;
using Telbezo.Data.Care.Signing;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Care.Documentation;
using Telbezo.Infrastructure.XReport;

using Telbezo.Module.Care;

namespace Telbezo.AppComponents
{
    public class AutofacModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Without a lifetime call, Autofac creates a new instance per resolve. The next two
            // lines share one instance per lifetime scope instead.
            builder.RegisterType<EngagementsViewModel>();
            builder.RegisterType<HasNewNotesStrategy>().InstancePerLifetimeScope();
            builder.RegisterType<AuthenticationStateProviderAsTelbezoPrincipal>().As<IAuthenticationContext>().InstancePerLifetimeScope();


            // Any SignStrategy constructor parameter of type DocumentationEditViewModel is filled
            // with a resolved SignStrategyComponentEditViewModel, which therefore has to be
            // assignable to that type.
            builder.RegisterType<SignStrategy>()
                   .WithParameter((pi, ctx) => pi.ParameterType == typeof(DocumentationEditViewModel), 
                                  (pi, ctx) => ctx.Resolve<Components.Signing.SignStrategyComponentEditViewModel>());

            // Its IDataCollectorFactory argument comes from the registration named Std, and
            // resolving fails if nothing is registered under that name.
            builder.RegisterType<Components.Signing.SignStrategyComponentEditViewModel>()
                        .WithParameter(Autofac.Core.ResolvedParameter.ForNamed<IDataCollectorFactory>("Std"));

            builder.Register(sp =>
            {
                return new Components.DataCollectors.DataCollectorTypeResolver(type =>
                {
                    // Codes match exactly and case-sensitively. For example, VBP gives
                    // DCBloodPressureComponent, while BP, an unlisted code or a lower-case vbp all
                    // give null.
                    return type switch
                    {
                        "_Note" => typeof(Components.DataCollectors.DCNoteComponent),
                        "_T" => typeof(Components.DataCollectors.DCTimeComponent),
                        "Spans" => null,
                        "Span" => typeof(Components.DataCollectors.DCSpan),
                        "BP" => null,
                        "BT" => null,
                        "AG" => null,
                        "PD" => null,
                        "MK" => null,
                        "LP" => null,
                        "T" => null,
                        "VBG" => typeof(Components.DataCollectors.DCBloodGlucoseLevelComponent),
                        "VBP" => typeof(Components.DataCollectors.DCBloodPressureComponent),
                        "VT" => typeof(Components.DataCollectors.VBodyTemperatureComponent),
                        "VHR" => typeof(Components.DataCollectors.DCHeartRateComponent),
                        "VO" => typeof(Components.DataCollectors.DCOxygenSaturationComponent),
                        "VR" => typeof(Components.DataCollectors.DCRespiratoryRateComponent),
                        "VW" => typeof(Components.DataCollectors.DCWeightComponent),
                        _ => null
                    };
                });
            });

            builder.RegisterType<Components.Signing.TimeMessageInitializer>().As<IDocumentationMessageInitializer>();

            builder.RegisterType<Services.LogoutStrategy>().As<ILogoutStrategy>();
            // Named registrations are found only by name, not as a plain IXReportCommand. The name
            // ChangePinRNote maps to SigningScopePinCommand.
            builder.RegisterType<Commands.CreateRNoteCommand>().Named<IXReportCommand>("CreateRNote");
            builder.RegisterType<Commands.EditRNoteCommand>().Named<IXReportCommand>("EditRNote");
            builder.RegisterType<Commands.RemoveRNoteCommand>().Named<IXReportCommand>("RemoveRNote");
            builder.RegisterType<Commands.SignCommand>().Named<IXReportCommand>("Sign");
            builder.RegisterType<Data.Poco.RazorComponents.Care.DokuSelectDateCommand>().Named<IXReportCommand>("DokuSelectDate");
            builder.RegisterType<Commands.ViewDocsCommand>().Named<IXReportCommand>("ViewDocs");
            builder.RegisterType<Commands.SigningScopePinCommand>().Named<IXReportCommand>("ChangePinRNote");
            // The cc passed to the delegate cannot be kept after it returns, so an
            // IComponentContext is resolved for the lookup lambda. TryResolveNamed turns an
            // unknown command name into null instead of an exception.
            builder.Register(cc => {
                var ctx = cc.Resolve<IComponentContext>(); 
                return new XReportCommandProvider(busyController: null, name =>
                                            ctx.TryResolveNamed<IXReportCommand>(name, out var c) ? c : null);

            }).As<IXReportCommandProvider>();

            base.Load(builder);
        }
    }
}
