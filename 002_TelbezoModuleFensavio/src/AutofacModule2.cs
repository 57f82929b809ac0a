/*
 * Adds the WPF-only registrations of this module: data-collector controls keyed by short codes,
 * view models for code reports, logbooks and the Vodamep screen, a navigation item provider, a
 * subject-value repository and a feature toggle. Like AutofacModule, it does nothing unless the
 * builder carries AppMetadata with IsWpf set. A consumer picks a collector by resolving the named
 * IDataCollector service with the code as key.
 */
using System.Windows;
using Caliburn.Micro;
using Autofac;
using Autofac.Core;
using Telbezo.Common.Configuration;
using Telbezo.Module.Care;
using Telbezo.Data.LVCode.HKP;
using Telbezo.Infrastructure.Care.Documentation;
using Telbezo.Module.Fensavio.LPEdit;
using Telbezo.Module.Fensavio.DataEntryReports;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Data.SubjectValue;
using Telbezo.Module.Fensavio.Stammdaten;
using Telbezo.Module.Fensavio.Vodamep;
using Telbezo.Module.Fensavio.Vodamep.MKKP;
using Telbezo.Module.Care.Code;
using Telbezo.Infrastructure.FeatureToggles;

namespace Telbezo.Module.Fensavio
{
    public class AutofacModule2 : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            if (builder.Properties.TryGetValue(nameof(AppMetadata), out object self)
                && ((AppMetadata)self).IsWpf)
            {
                // One type serves two keys: resolving either "BT" or "BP" yields a DCBeratung.
                builder.RegisterType<DCBeratung>().Named<IDataCollector>("BT")
                    .Named<IDataCollector>("BP");
                // Key "LP" appears twice, but for different services, so the collector and its
                // definition control do not replace each other.
                builder.RegisterType<DCHKP>().Named<IDataCollector>("LP");
                builder.RegisterType<DCHKPDefinition>().Named<IDataCollectorDefinition>("LP");
                builder.RegisterType<DCMKKP>().Named<IDataCollector>("MK");
                builder.RegisterType<DCAGP>().Named<IDataCollector>("AG");
                builder.RegisterType<DCPDS>().Named<IDataCollector>("PD");

                // The constructor's IDataCollectorFactory argument is taken from the registration
                // named "Std" rather than the default one.
                builder.RegisterType<LPEditViewModel>()
                    .WithParameter(ResolvedParameter.ForNamed<IDataCollectorFactory>("Std"));

                builder.RegisterType<LVCodeAndSpanDataCollectorCoupler>().As<IDataCollectorsCoupler<Care.DCSpan>>();

                builder.RegisterType<LVCodeMySummaryViewModel>();
                builder.RegisterType<LVReportForPeriodViewModel>();
                builder.RegisterType<KeywordForPeriodViewModel>();
                builder.RegisterType<LVReportViewModel>();
                builder.RegisterType<SubjectCsvExportStrategy>();
                builder.RegisterType<DataEntryReportForPeriodViewModel>();
                builder.RegisterType<StandardTaskAndLVViewModel>();

                builder.RegisterType<NavigationItemFillerFensavio>().As<INavItemProvider>();

                builder.RegisterType<FensavioMasterdataSubjectValuesRepository>().As<ISubjectValueRepository>();

                builder.RegisterType<VodamepViewModel>();
                // The IFeatureToggle argument comes from the "Km" registration below; registration
                // order inside Load does not matter for this named lookup.
                builder.RegisterType<EditLogBookViewModel>()
                    .WithParameter(ResolvedParameter.ForNamed<Common.IFeatureToggle>("Km"));
                builder.RegisterType<LogBookViewModel>();

                // Its "feature" constructor parameter is fixed to "Km", and the same name is the
                // key that EditLogBookViewModel requests.
                builder.RegisterType<FromAuthenticationFeatureToggle>().WithParameter("feature", "Km").Named<Common.IFeatureToggle>("Km");
            }
            base.Load(builder);
        }
    }
}
