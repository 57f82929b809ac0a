/*
 * Registers the administration module's WPF components with an Autofac container, but only when
 * the builder carries application metadata marking a WPF host. Three PDF report providers are
 * exposed as IPdfReportProvider<IPdfQuery>, and a set of edit view models as
 * IDataObjectEditBySubjectIdVM, several also as IDataObjectEditByIdVM. Each of these carries
 * strongly typed metadata, such as title, group, permission and sort value, so consumers can pick
 * and order components without creating them. Some registrations bind an ICurrent<Uid> constructor
 * argument to the service named "current_branch". The group editor is registered twice, each time
 * with a different information provider.
 */
using System;
using Autofac;
using Autofac.Builder;
using Autofac.Core;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Name = Telbezo.Data.Adm.Name;
using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Data.Sewobe;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.XPdfReport;
using Telbezo.Module.Administration.CreateSubject;
using Telbezo.Module.Administration.Kpv;
using Telbezo.Module.Administration.VereinsManager;
using Telbezo.Module.Administration.PdfReport;
using Telbezo.Module.Administration.Stammdaten;
using Telbezo.Common.Configuration;
using Telbezo.Common.Session;

namespace Telbezo.Module.Administration
{
	/// <summary>
	/// Autofac module whose Load runs once, when the module is registered with a ContainerBuilder
	/// and the container is built.
	/// </summary>
	public class AutofacModule : Autofac.Module
	{
		/// <summary>
		/// Adds registrations only on the WPF path. On any other host none of these services exist,
		/// so resolving them fails unless something else registers them.
		/// </summary>
		protected override void Load(ContainerBuilder builder)
		{
			// The "AppMetadata" key must already be in builder.Properties when modules load; if it
			// is absent the whole block is skipped without error. A value stored under that key
			// that is not an AppMetadata makes the cast throw InvalidCastException while the
			// container is built.
			if (builder.Properties.TryGetValue("AppMetadata", out object value) && ((AppMetadata)value).IsWpf)
			{
				// ResolvedParameter.ForNamed fills any constructor parameter of type ICurrent<Uid>
				// from the service registered under the name "current_branch", not from the
				// default unnamed ICurrent<Uid>. The metadata is stored on the registration, so a
				// report list can read Name, Domains, Group, Permission and Sort without
				// constructing the provider.
				builder.RegisterType<HausarztlistePdfReportProvider>().WithParameter(ResolvedParameter.ForNamed<ICurrent<Uid>>("current_branch")).WithMetadata<XPdfReportComponentsProviderMetadata>(delegate (MetadataConfiguration<XPdfReportComponentsProviderMetadata> ma)
				{
					ma.For((XPdfReportComponentsProviderMetadata m) => m.Name, "Hausarztliste").For((XPdfReportComponentsProviderMetadata m) => m.Domains, new[] { "xReportdomain_PrintCare" })
						.For((XPdfReportComponentsProviderMetadata m) => m.Group, "Hausarztliste")
						.For((XPdfReportComponentsProviderMetadata m) => m.Permission, Permissions.ReadClients)
						.For((XPdfReportComponentsProviderMetadata m) => m.Sort, 200);
				}).As<IPdfReportProvider<IPdfQuery>>();
				// Shares the report domain with the other two providers but is gated by
				// ReadServices instead of ReadClients. It also carries Sort 99 against their 200.
				builder.RegisterType<ClientDataPdfReportProvider>().WithMetadata<XPdfReportComponentsProviderMetadata>(delegate (MetadataConfiguration<XPdfReportComponentsProviderMetadata> ma)
				{
					ma.For((XPdfReportComponentsProviderMetadata m) => m.Name, "Dokumentation").For((XPdfReportComponentsProviderMetadata m) => m.Domains, new[] { "xReportdomain_PrintCare" })
						.For((XPdfReportComponentsProviderMetadata m) => m.Group, "Stammdaten, Planung und Dokumentation")
						.For((XPdfReportComponentsProviderMetadata m) => m.Sort, 99)
						.For((XPdfReportComponentsProviderMetadata m) => m.Permission, Permissions.ReadServices);
				}).As<IPdfReportProvider<IPdfQuery>>();
				// Its metadata matches the Hausarztliste provider in domain, ReadClients
				// permission and Sort 200; only Name and Group tell the two apart. It has no
				// named-parameter binding.
				builder.RegisterType<ClientListPdfReportProvider>().WithMetadata<XPdfReportComponentsProviderMetadata>(delegate (MetadataConfiguration<XPdfReportComponentsProviderMetadata> ma)
				{
					ma.For((XPdfReportComponentsProviderMetadata m) => m.Name, "Klientenliste").For((XPdfReportComponentsProviderMetadata m) => m.Domains, new[] { "xReportdomain_PrintCare" })
						.For((XPdfReportComponentsProviderMetadata m) => m.Group, "Klientenliste")
						.For((XPdfReportComponentsProviderMetadata m) => m.Permission, Permissions.ReadClients)
						.For((XPdfReportComponentsProviderMetadata m) => m.Sort, 200);
				}).As<IPdfReportProvider<IPdfQuery>>();
				// Each editor registration pairs a DataObjectInfo with the SubjectAttribute kind
				// it edits, so a consumer holding a client, employee, tenant or branch can filter
				// the editor collection by that value and order entries by Sort. This
				// client-scoped absence editor is gated by ChangeEmployees, like most editors
				// below.
				builder.RegisterType<AbsencesEditViewModel>().WithMetadata<DataObjectEditVMMetadata>(delegate (MetadataConfiguration<DataObjectEditVMMetadata> am)
				{
					am.For((DataObjectEditVMMetadata m) => m.DataObjectInfo, Absences.DoInfo).For((DataObjectEditVMMetadata m) => m.SubjectAttribute, SubjectAttribute.Client)
						.For((DataObjectEditVMMetadata m) => m.Title, "Abwesenheit")
						.For((DataObjectEditVMMetadata m) => m.Group, "Stammdaten")
						.For((DataObjectEditVMMetadata m) => m.Permission, Permissions.ChangeEmployees)
						.For((DataObjectEditVMMetadata m) => m.Sort, 5);
				}).As<IDataObjectEditBySubjectIdVM>();
				// The only tenant-scoped editor here, grouped under "Bereich" rather than
				// "Stammdaten", with Sort -1.
				builder.RegisterType<TenantAddressEditViewModel>().WithMetadata<DataObjectEditVMMetadata>(delegate (MetadataConfiguration<DataObjectEditVMMetadata> am)
				{
					am.For((DataObjectEditVMMetadata m) => m.DataObjectInfo, Address.DoInfo).For((DataObjectEditVMMetadata m) => m.SubjectAttribute, SubjectAttribute.Tenant)
						.For((DataObjectEditVMMetadata m) => m.Title, "Adresse")
						.For((DataObjectEditVMMetadata m) => m.Group, "Bereich")
						.For((DataObjectEditVMMetadata m) => m.Permission, Permissions.ChangeEmployees)
						.For((DataObjectEditVMMetadata m) => m.Sort, -1);
				}).As<IDataObjectEditBySubjectIdVM>();
				// Branch-scoped editor for BranchAttribute data objects, Sort 0.
				builder.RegisterType<BranchAttributeDOEditViewModel>().WithMetadata<DataObjectEditVMMetadata>(delegate (MetadataConfiguration<DataObjectEditVMMetadata> am)
				{
					am.For((DataObjectEditVMMetadata m) => m.DataObjectInfo, BranchAttribute.DoInfo).For((DataObjectEditVMMetadata m) => m.SubjectAttribute, SubjectAttribute.Branch)
						.For((DataObjectEditVMMetadata m) => m.Title, "Bereiche")
						.For((DataObjectEditVMMetadata m) => m.Group, "Stammdaten")
						.For((DataObjectEditVMMetadata m) => m.Permission, Permissions.ChangeEmployees)
						.For((DataObjectEditVMMetadata m) => m.Sort, 0);
				}).As<IDataObjectEditBySubjectIdVM>();
				// Employee-scoped editor for Identification data objects, titled "Anmeldung".
				builder.RegisterType<IdentificationDOEdit2ViewModel>().WithMetadata<DataObjectEditVMMetadata>(delegate (MetadataConfiguration<DataObjectEditVMMetadata> am)
				{
					am.For((DataObjectEditVMMetadata m) => m.DataObjectInfo, Identification.DoInfo).For((DataObjectEditVMMetadata m) => m.SubjectAttribute, SubjectAttribute.Employee)
						.For((DataObjectEditVMMetadata m) => m.Title, "Anmeldung")
						.For((DataObjectEditVMMetadata m) => m.Group, "Stammdaten")
						.For((DataObjectEditVMMetadata m) => m.Permission, Permissions.ChangeEmployees)
						.For((DataObjectEditVMMetadata m) => m.Sort, 0);
				}).As<IDataObjectEditBySubjectIdVM>();
				// A lambda registration is used because the constructor needs one specific
				// information provider. Here that is the client-group provider, taken from
				// IInformationProviderFactory resolved from the component context each time the
				// view model is built.
				builder.Register((IComponentContext sp) => new GroupsDOEditViewModel(sp.Resolve<IInformationProviderFactory>().OfClientGroups())).WithMetadata<DataObjectEditVMMetadata>(delegate (MetadataConfiguration<DataObjectEditVMMetadata> am)
				{
					am.For((DataObjectEditVMMetadata m) => m.DataObjectInfo, Groups.DoInfo).For((DataObjectEditVMMetadata m) => m.SubjectAttribute, SubjectAttribute.Client)
						.For((DataObjectEditVMMetadata m) => m.Title, "Gruppen")
						.For((DataObjectEditVMMetadata m) => m.Group, "Stammdaten")
						.For((DataObjectEditVMMetadata m) => m.Permission, Permissions.ChangeEmployees)
						.For((DataObjectEditVMMetadata m) => m.Sort, 0);
				}).As<IDataObjectEditBySubjectIdVM>();
				// Same view model type and DataObjectInfo as the previous registration; only the
				// employee-group provider and SubjectAttribute.Employee differ. Each registration
				// is a separate component, so both show up when the editors are enumerated.
				builder.Register((IComponentContext sp) => new GroupsDOEditViewModel(sp.Resolve<IInformationProviderFactory>().OfEmployeeGroups())).WithMetadata<DataObjectEditVMMetadata>(delegate (MetadataConfiguration<DataObjectEditVMMetadata> am)
				{
					am.For((DataObjectEditVMMetadata m) => m.DataObjectInfo, Groups.DoInfo).For((DataObjectEditVMMetadata m) => m.SubjectAttribute, SubjectAttribute.Employee)
						.For((DataObjectEditVMMetadata m) => m.Title, "Gruppen")
						.For((DataObjectEditVMMetadata m) => m.Group, "Stammdaten")
						.For((DataObjectEditVMMetadata m) => m.Permission, Permissions.ChangeEmployees)
						.For((DataObjectEditVMMetadata m) => m.Sort, 0);
				}).As<IDataObjectEditBySubjectIdVM>();
				// Exposed only as itself, with the same current_branch binding as the
				// Hausarztliste provider.
				builder.RegisterType<GroupsGridViewModel>().WithParameter(ResolvedParameter.ForNamed<ICurrent<Uid>>("current_branch"));
				// Also exposed as IDataObjectEditByIdVM. When several registrations share a
				// service, Autofac returns the last one for a single resolve and all of them for
				// an IEnumerable. The order of registrations below therefore decides which
				// component a plain IDataObjectEditByIdVM resolve yields.
				builder.RegisterType<MasterdataClientEditViewModel>().WithMetadata<DataObjectEditVMMetadata>(delegate (MetadataConfiguration<DataObjectEditVMMetadata> am)
				{
					am.For((DataObjectEditVMMetadata m) => m.DataObjectInfo, Name.DoInfo).For((DataObjectEditVMMetadata m) => m.SubjectAttribute, SubjectAttribute.Client)
						.For((DataObjectEditVMMetadata m) => m.Title, "Name")
						.For((DataObjectEditVMMetadata m) => m.Group, "Stammdaten")
						.For((DataObjectEditVMMetadata m) => m.Permission, Permissions.ChangeEmployees)
						.For((DataObjectEditVMMetadata m) => m.Sort, -1);
				}).As<IDataObjectEditBySubjectIdVM>()
					.As<IDataObjectEditByIdVM>();
				// The only editor registered without a DataObjectInfo value. Its other metadata
				// follow the client Stammdaten pattern, with Sort 1.
				builder.RegisterType<SubjectLabelsViewModel>().WithMetadata<DataObjectEditVMMetadata>(delegate (MetadataConfiguration<DataObjectEditVMMetadata> am)
				{
					am.For((DataObjectEditVMMetadata m) => m.SubjectAttribute, SubjectAttribute.Client).For((DataObjectEditVMMetadata m) => m.Title, "Labels")
						.For((DataObjectEditVMMetadata m) => m.Group, "Stammdaten")
						.For((DataObjectEditVMMetadata m) => m.Permission, Permissions.ChangeEmployees)
						.For((DataObjectEditVMMetadata m) => m.Sort, 1);
				}).As<IDataObjectEditBySubjectIdVM>();
				// Second registration of MasterdataClientEditViewModel. It differs from the one
				// above only in DataObjectInfo (Address instead of Name), so enumerating editors
				// yields two client entries both titled "Name".
				builder.RegisterType<MasterdataClientEditViewModel>().WithMetadata<DataObjectEditVMMetadata>(delegate (MetadataConfiguration<DataObjectEditVMMetadata> am)
				{
					am.For((DataObjectEditVMMetadata m) => m.DataObjectInfo, Address.DoInfo).For((DataObjectEditVMMetadata m) => m.SubjectAttribute, SubjectAttribute.Client)
						.For((DataObjectEditVMMetadata m) => m.Title, "Name")
						.For((DataObjectEditVMMetadata m) => m.Group, "Stammdaten")
						.For((DataObjectEditVMMetadata m) => m.Permission, Permissions.ChangeEmployees)
						.For((DataObjectEditVMMetadata m) => m.Sort, -1);
				}).As<IDataObjectEditBySubjectIdVM>()
					.As<IDataObjectEditByIdVM>();
				// First of three MasterdataEmployeeEditViewModel registrations, for Name, Address
				// and EmployeeMasterData data objects. All three are employee-scoped, titled
				// "Name", with Sort -1.
				builder.RegisterType<MasterdataEmployeeEditViewModel>().WithMetadata<DataObjectEditVMMetadata>(delegate (MetadataConfiguration<DataObjectEditVMMetadata> am)
				{
					am.For((DataObjectEditVMMetadata m) => m.DataObjectInfo, Name.DoInfo).For((DataObjectEditVMMetadata m) => m.SubjectAttribute, SubjectAttribute.Employee)
						.For((DataObjectEditVMMetadata m) => m.Title, "Name")
						.For((DataObjectEditVMMetadata m) => m.Group, "Stammdaten")
						.For((DataObjectEditVMMetadata m) => m.Permission, Permissions.ChangeEmployees)
						.For((DataObjectEditVMMetadata m) => m.Sort, -1);
				}).As<IDataObjectEditBySubjectIdVM>()
					.As<IDataObjectEditByIdVM>();
				// Address variant of the employee master-data editor.
				builder.RegisterType<MasterdataEmployeeEditViewModel>().WithMetadata<DataObjectEditVMMetadata>(delegate (MetadataConfiguration<DataObjectEditVMMetadata> am)
				{
					am.For((DataObjectEditVMMetadata m) => m.DataObjectInfo, Address.DoInfo).For((DataObjectEditVMMetadata m) => m.SubjectAttribute, SubjectAttribute.Employee)
						.For((DataObjectEditVMMetadata m) => m.Title, "Name")
						.For((DataObjectEditVMMetadata m) => m.Group, "Stammdaten")
						.For((DataObjectEditVMMetadata m) => m.Permission, Permissions.ChangeEmployees)
						.For((DataObjectEditVMMetadata m) => m.Sort, -1);
				}).As<IDataObjectEditBySubjectIdVM>()
					.As<IDataObjectEditByIdVM>();
				// EmployeeMasterData variant of the employee master-data editor.
				builder.RegisterType<MasterdataEmployeeEditViewModel>().WithMetadata<DataObjectEditVMMetadata>(delegate (MetadataConfiguration<DataObjectEditVMMetadata> am)
				{
					am.For((DataObjectEditVMMetadata m) => m.DataObjectInfo, EmployeeMasterData.DoInfo).For((DataObjectEditVMMetadata m) => m.SubjectAttribute, SubjectAttribute.Employee)
						.For((DataObjectEditVMMetadata m) => m.Title, "Name")
						.For((DataObjectEditVMMetadata m) => m.Group, "Stammdaten")
						.For((DataObjectEditVMMetadata m) => m.Permission, Permissions.ChangeEmployees)
						.For((DataObjectEditVMMetadata m) => m.Sort, -1);
				}).As<IDataObjectEditBySubjectIdVM>()
					.As<IDataObjectEditByIdVM>();
				// Gated by ReadClients rather than ChangeEmployees. As the last component
				// registered as IDataObjectEditByIdVM, it is the one a single resolve of that
				// service returns.
				builder.RegisterType<PersonenstammblattEditViewModel>().WithMetadata<DataObjectEditVMMetadata>(delegate (MetadataConfiguration<DataObjectEditVMMetadata> am)
				{
					am.For((DataObjectEditVMMetadata m) => m.DataObjectInfo, Personenstammblatt.DoInfo).For((DataObjectEditVMMetadata m) => m.SubjectAttribute, SubjectAttribute.Client)
						.For((DataObjectEditVMMetadata m) => m.Title, "Personenstammblatt")
						.For((DataObjectEditVMMetadata m) => m.Group, "Stammdaten")
						.For((DataObjectEditVMMetadata m) => m.Permission, Permissions.ReadClients)
						.For((DataObjectEditVMMetadata m) => m.Sort, 0);
				}).As<IDataObjectEditBySubjectIdVM>()
					.As<IDataObjectEditByIdVM>();
				// Registered as itself with no metadata, so it is reachable only by resolving
				// EmployeeMasterDataEditViewModel directly.
				builder.RegisterType<EmployeeMasterDataEditViewModel>();
				// Exposed as IModule with SessionLevel.Level6 stored in its ModuleMetadata, so a
				// host can read the level before creating the module.
				builder.RegisterType<AdministrationModule>().WithMetadata<ModuleMetadata>(delegate (MetadataConfiguration<ModuleMetadata> am)
				{
					am.For((ModuleMetadata m) => m.Level, Telbezo.Infrastructure.Session.SessionLevel.Level6);
				}).As<Telbezo.Infrastructure.IModule>();
				// Plain self registrations. Under Autofac's default per-dependency lifetime, each
				// resolve creates a new instance.
				builder.RegisterType<SearchSubjectViewModel>();
				builder.RegisterType<ContributionsViewModel>();
				// AsSelf keeps the concrete type resolvable, because calling As<> alone would
				// replace the default self service with only the interface. This editor is gated
				// by ChangeServices.
				builder.RegisterType<ConnectEditViewModel>().WithMetadata<DataObjectEditVMMetadata>(delegate (MetadataConfiguration<DataObjectEditVMMetadata> am)
				{
					am.For((DataObjectEditVMMetadata m) => m.DataObjectInfo, Vmgr.DoInfo).For((DataObjectEditVMMetadata m) => m.SubjectAttribute, SubjectAttribute.Client)
						.For((DataObjectEditVMMetadata m) => m.Title, "Vereinsmanager")
						.For((DataObjectEditVMMetadata m) => m.Group, "Stammdaten")
						.For((DataObjectEditVMMetadata m) => m.Sort, 5)
						.For((DataObjectEditVMMetadata m) => m.Permission, Permissions.ChangeServices);
				}).AsSelf()
					.As<IDataObjectEditBySubjectIdVM>();
				// The export strategy and its view model are both self-registered, so either can
				// be resolved directly or injected through a constructor.
				builder.RegisterType<ContributionsExportStrategy>();
				builder.RegisterType<ContributionsExportViewModel>();
			}
			// The base Autofac.Module.Load adds no registrations. The call runs whether or not the
			// WPF branch ran.
			base.Load(builder);
		}
	}
}
