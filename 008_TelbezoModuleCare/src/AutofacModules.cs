/*
 * Registers the care module's types with Autofac. AutofacModule adds view models, XReport
 * commands, data collectors and providers only when the builder carries an "AppMetadata" property
 * whose IsWpf is true. AutofacModule3 registers the signing subject repository whatever the host
 * is. Many registrations are keyed by name so that consumers can pick an implementation by a
 * string: XReport commands by their command name, data collectors by short codes, and
 * ICurrent<Uid> and IDataCollectorFactory variants by key. Types registered without a lifetime get
 * Autofac's default of a new instance per resolve.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Autofac;
using Autofac.Core;
using Telbezo.Common.Configuration;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Care.Documentation;
using Telbezo.Infrastructure.Documents;
using Telbezo.Infrastructure.History;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.XReport;
using Telbezo.Module.Care.Documents;
using Telbezo.Module.Care.Engagements;
using Telbezo.Module.Care.RNoteForms;
using Telbezo.Module.Care.RNotes;
using Telbezo.Module.Care.Wunde;
using Telbezo.Module.Care.SigningHistory;
using Telbezo.Module.Care.SSR;

namespace Telbezo.Module.Care
{
	/// <summary>
	/// Registers the WPF-only part of the module; on any other host it adds nothing.
	/// </summary>
	public class AutofacModule : Autofac.Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			// If the "AppMetadata" property is absent, the whole block is skipped and only the
			// base registration runs.
			if (builder.Properties.TryGetValue("AppMetadata", out object? value) &&
			    ((AppMetadata)value!).IsWpf)
			{
				// One registration is exposed under both interfaces with the same key, so
				// resolving either named "Span" service yields a DCSpan.
				builder.RegisterType<DCSpan>().Named<IDataCollector>("Span").Named<IDataCollectorDefinition>("Span");
				builder.RegisterType<DCSpans>().Named<IDataCollector>("Spans").Named<IDataCollectorDefinition>("Spans");
				// These collectors are exposed only as IDataCollector, and each is reachable only
				// through its short key.
				builder.RegisterType<DCTime>().Named<IDataCollector>("_T");
				builder.RegisterType<DCNote>().Named<IDataCollector>("_Note");
				builder.RegisterType<DCBloodPressure>().Named<IDataCollector>("VBP");
				builder.RegisterType<DCBloodGlucoseLevel>().Named<IDataCollector>("VBG");
				builder.RegisterType<DCHeartRate>().Named<IDataCollector>("VHR");
				builder.RegisterType<DCRespiratoryRate>().Named<IDataCollector>("VR");
				builder.RegisterType<DCOxygenSaturation>().Named<IDataCollector>("VO");
				builder.RegisterType<DCWeight>().Named<IDataCollector>("VW");
				builder.RegisterType<DCBodyTemperature>().Named<IDataCollector>("VT");
				builder.RegisterType<DocumentationDossierViewModel>();
				builder.RegisterType<RNoteXReportCommandStrategy>();
				// The constructor's IDataCollectorFactory argument comes from the registration
				// keyed "Std", not from the default unnamed one.
				builder.RegisterType<SigningEditViewModel>().WithParameter(ResolvedParameter.ForNamed<IDataCollectorFactory>("Std"));
				builder.RegisterType<SigningScopeSignCommand>().Named<IXReportCommand>("Sign");
				builder.RegisterType<SigningScopeCreateRNoteCommand>().Named<IXReportCommand>("CreateRNote");
				builder.RegisterType<SigningScopeViewDocsCommand>().Named<IXReportCommand>("ViewDocs");
				builder.RegisterType<SigningScopeEditRNoteCommand>().Named<IXReportCommand>("EditRNote");
				builder.RegisterType<SigningScopeRemoveRNoteCommand>().Named<IXReportCommand>("RemoveRNote");
				builder.RegisterType<SortPlansCommand>().Named<IXReportCommand>("SortPlans");
				builder.RegisterType<EditTasksCommand>().Named<IXReportCommand>("EditTasks");
				builder.RegisterType<RemovePlanCommand>().Named<IXReportCommand>("RemovePlan");
				builder.RegisterType<EditPlanCommand>().Named<IXReportCommand>("EditReason");
				builder.RegisterType<CreatePlanCommand>().Named<IXReportCommand>("CreatePlan");
				// One type is exposed under four command names, so each of these keys resolves a
				// fresh EditWoundCommands.
				builder.RegisterType<EditWoundCommands>()
					.Named<IXReportCommand>("CreateWound")
					.Named<IXReportCommand>("CreateWoundNoChange")
					.Named<IXReportCommand>("HideWound")
					.Named<IXReportCommand>("ChangeWound");
				builder.RegisterType<PrintWoundCommand>().Named<IXReportCommand>("PrintWound");
				builder.RegisterType<SigningViewModel>();
				builder.RegisterType<TaskTableViewModel>();
				builder.RegisterType<WpfSignStrategy>();

				builder.RegisterType<NavigationItemFillerCare>().As<INavItemProvider>();

				// Plan task editing gets the factory keyed "Definition", whereas signing at
				// SigningEditViewModel uses "Std".
				builder.RegisterType<PlanEditPlanTasksViewModel>().WithParameter(ResolvedParameter.ForNamed<IDataCollectorFactory>("Definition"));
				builder.RegisterType<PlanEditReasonViewModel>();
				// The "current_standard" key is served by CurrentStandardViewModel, registered
				// further down, so this view model receives that instance.
				builder.RegisterType<PlanEditStandardsViewModel>().WithParameter(ResolvedParameter.ForNamed<ICurrent<Uid>>("current_standard"));
				builder.RegisterType<PlanFormViewModel>();
				builder.RegisterType<PlanEditStrategy>();
				builder.RegisterType<PlanEditViewModel>();
				builder.RegisterType<PlanHistoryDataProvider>().As<ISubjectTextHistoryDataProvider>();
				builder.RegisterType<PlanRemovingViewModel>();
				builder.RegisterType<PlanSortingViewModel>();
				builder.RegisterType<PlanTasksGroupsEditViewModel>();
				builder.RegisterType<PlanTasksViewModel>();
				builder.RegisterType<PlanViewModel>();
				builder.RegisterType<RNoteEditStrategy>();
				builder.RegisterType<RNoteEditViewModel>();
				builder.RegisterType<RNoteViewModel>();
				builder.RegisterType<RNoteFormsViewModel>();
				builder.RegisterType<SubjectWundenViewModel>();
				builder.RegisterType<DocumentsViewerManager>().As<IDocumentsViewer>();
				builder.RegisterType<DocumentsViewerViewModel>();
				builder.RegisterType<MyEngagementsViewModel>();
				builder.RegisterType<OrderedEngagementsViewModel>();
				builder.RegisterType<EngagementsQueryViewModel>();
				builder.RegisterType<SubjectsOfEngagementsViewModel>();
				builder.RegisterType<EngagementsViewModel>();
				builder.RegisterType<EngagementsSettingsViewModel>();
				builder.RegisterType<EngagementsViewInfoStrategy>();
				builder.RegisterType<SubjectEngagementsViewTourStrategy>();
				builder.RegisterType<SubjectEngagementsViewDossierStrategy>();
				builder.RegisterType<PlanPdfReportWithoutSubscription>();
				// This is the second ISubjectTextHistoryDataProvider. Resolving IEnumerable of the
				// interface returns both; a single resolve returns this later registration,
				// following Autofac's last-wins rule.
				builder.RegisterType<SigningHistoryDataProvider>().As<ISubjectTextHistoryDataProvider>();
				builder.RegisterType<CurrentStandardTaskViewModel>().Named<ICurrent<Uid>>("current_standardtask");
				builder.RegisterType<CurrentStandardViewModel>().Named<ICurrent<Uid>>("current_standard");
				builder.RegisterType<LoadStandardsViewModel>();
				builder.RegisterType<StandardForCurrentViewModel>();
				builder.RegisterType<StandardTasksViewModel>();
				builder.RegisterType<StandardViewModel>().As<IStandardViewModel>();
				// SingleInstance makes every resolve share one search service for the container's
				// lifetime.
				builder.RegisterType<Telbezo.Data.Services.StandardTaskSearchService>().As<Telbezo.Data.Services.IStandardTaskSearchService>().SingleInstance();
			}

			base.Load(builder);
		}
	}

	/// <summary>
	/// Unlike AutofacModule, this registration does not depend on the host being WPF.
	/// </summary>
	public class AutofacModule3 : Autofac.Module
	{
		/// <summary>
		/// Runs on every host, with no AppMetadata check.
		/// </summary>
		protected override void Load(ContainerBuilder builder)
		{
			// There is one repository per container, and it can be resolved only through
			// ISigningSubjectRepository, not as its concrete type.
			builder.RegisterType<LocalSigningSubjectRepository>().SingleInstance().As<Telbezo.Data.Care.SSR.ISigningSubjectRepository>();

			base.Load(builder);
		}
	}
}
