/*
 * Autofac module that registers the WPF client services only when the builder's "AppMetadata"
 * property holds an AppMetadata whose IsWpf is true; otherwise only base.Load runs. Registrations
 * marked SingleInstance share one object per container, and the rest get Autofac's default of a
 * new instance per resolve. A few entries need special resolution: a named repository decoration,
 * a constructor chosen by parameter types, and open generic types.
 */
using System.Windows;
using Autofac;
using Autofac.Core;
using Caliburn.Micro;
using Telbezo.Common;
using Telbezo.Common.Configuration;
using Telbezo.Common.Services;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Settings;
using Telbezo.Data.SubjectValue;
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Infrastructure.FeatureToggles;
using Telbezo.Infrastructure.History;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.Notes;
using Telbezo.Infrastructure.PdfViewer;
using Telbezo.Infrastructure.Session;
using Telbezo.Infrastructure.XReport;
namespace Telbezo.Infrastructure.Client;
public class AutofacModule : Autofac.Module
{
    /// <summary>
    /// Add registrations to the container.
    /// </summary>
    /// <param name="builder">The builder through which components can be registered.</param>
    protected override void Load(ContainerBuilder builder)
  {
    // A value that is present but not an AppMetadata makes the cast throw InvalidCastException. A
    // missing key just skips all registrations.
    if (builder.Properties.TryGetValue("AppMetadata", out var appMetadata) && 
        ((AppMetadata)appMetadata).IsWpf)
    {
      builder.RegisterType<CaliburnDeactivationStrategy>().As<IDeactivationStrategy>();

      builder.RegisterType<EventAggregatorWpf>().As<Telbezo.Common.Services.IEventAggregator>().SingleInstance(); 
      builder.RegisterType<SessionController>().As<ISessionController>().SingleInstance();
      builder.RegisterType<WindowManager>().As<IWindowManager>(); 
      builder.RegisterType<DialogManager>().As<IDialogManager>();
      // As a singleton, IsBusyController captures the dispatcher of the thread on which it is
      // first resolved.
      builder.RegisterType<IsBusyController>().As<IIsBusyController>().SingleInstance();
      // Both interfaces resolve to the same single mediator instance, since one registration
      // exposes both.
      builder.RegisterType<CurrentEntityMediator>().As<ICurrentEntityMediator>().As<ICurrentEntityMediator1>()
             .SingleInstance();
      builder.RegisterType<SubjectTextHistoryViewModel>();
      // UsingConstructor forces the constructor taking exactly these three types, even if a longer
      // one could be satisfied.
      builder.RegisterType<SubjectTextHistoryViewModelIOCContainer>()
             .UsingConstructor(typeof(ICurrentEntityMediator), typeof(IEnumerable<ISubjectTextHistoryDataProvider>), typeof(Telbezo.Data.InformationProvider.IInformationProviderFactory));
      // Its IDisplayRepository parameter comes from the registration named
      // DisplayRepositoryKey.Main. It is itself resolvable only by that name, not as a plain
      // IDisplayRepositoryDecorations.
      builder.RegisterType<DisplayRepositoryDecorationsOfMain>().WithParameter(ResolvedParameter.ForNamed<IDisplayRepository>(DisplayRepositoryKey.Main))
        .Named<IDisplayRepositoryDecorations>(DisplayRepositoryKey.Main);
      builder.RegisterType<NavNodeFactory>();
      builder.RegisterType<NavigationFacade>().As<INavigationFacade>().SingleInstance();
      builder.RegisterType<XReportingViewModel>().As<IXReportingViewModel>();
      // Open generic registration: each closed XReportProviderCollection<,> is built on demand for
      // the requested type arguments.
      builder.RegisterGeneric(typeof(XReportProviderCollection<,>));
      builder.RegisterType<SubjectValueFacade>();

      builder.RegisterType<FeatureToggleProvider>().As<IFeatureToggleProvider>();
      builder.RegisterType<ContextPolicyClient>().As<IContextPolicyClient>();
      builder.RegisterType<DbSettingsProvider>().SingleInstance();
      builder.RegisterType<DbSettingsValueProvider>().SingleInstance();
      builder.RegisterType<NotesViewModel>();
      builder.RegisterType<MyNotesViewModel>();
      builder.RegisterType<NoteEditViewModel>();
      builder.RegisterType<NoteEditStrategy>().As<INoteEditStrategy>();
      builder.RegisterType<NoteViewStrategy>().As<INoteViewStrategy>();
      builder.RegisterType<NoteViewModelFactory>().As<INoteViewModelFactory>();
      builder.RegisterType<NewNotesObserver>().SingleInstance();
      builder.RegisterType<SubjectTextHistory2ViewModel>();
      builder.RegisterGeneric(typeof(ShowHistoryOfSubjectTextStrategy<>));
      builder.RegisterGeneric(typeof(ShowHistoryOfDataObjectTypeStrategy<>));
      builder.RegisterType<DelegateWebBrowserProxy>().As<IWebBrowserProxy>();
      builder.RegisterType<WebBrowserIntercom>().As<IWebBrowserIntercom>().SingleInstance();
      builder.RegisterType<PdfViewerViewModel>().As<IPdfViewerViewModel>();
      builder.RegisterType<XReportPdfViewer>().As<IXReportPdfViewer>();
    }
    base.Load(builder);
  }
}
