/*
 * Registers the administration module's view models, create-subject strategies, navigation filler,
 * history data providers and report edit commands with Autofac. It does so only when the builder
 * carries an AppMetadata property whose IsWpf flag is set; otherwise Load registers nothing. Named
 * registrations tie the pieces together: "current_branch" and "current_employee" name
 * ICurrent<Uid> components, and the create strategies are registered under "current_client" and
 * "current_employee". The navigation filler and the XReportCommandProvider look these names up at
 * resolve time. Most types use Autofac's default per-dependency lifetime; only the current branch,
 * the current client labels and VmgrTenantProvider are single instances.
 */
using System;
using System.Windows;
using Autofac;
using Autofac.Core;
using Telbezo.Common;
using Telbezo.Common.Configuration;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Name = Telbezo.Data.Adm.Name;
using Telbezo.Data.Org;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Services;
using Telbezo.Index;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.History;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.XReport;
using Telbezo.Module.Administration.CreateSubject;
using Telbezo.Module.Administration.Labels;
using Telbezo.Module.Administration.StammdatenC;
using Telbezo.Module.Administration.VereinsManager;
using Telbezo.Module.Data;

namespace Telbezo.Module.Administration
{
    public class AutofacModule2 : Autofac.Module
    {
        /// <summary>
        /// Whoever builds the container must have stored "AppMetadata" in the builder's properties
        /// before this module loads.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            string key = "AppMetadata";
            object v;
            // The && short-circuits, so a missing key skips the cast. A value of another type
            // makes the cast throw InvalidCastException.
            if (builder.Properties.TryGetValue(key, out v) && ((AppMetadata)v).IsWpf)
            {
                // Basics

                builder.RegisterType<BranchAttributeDOEditRolemodelsViewModel>();

                builder.RegisterType<CurrentClient2ViewModel>();
                // The mediator finds the current client ("current_client") through this name,
                // as it finds the current employee below.
                builder.RegisterType<CurrentClientViewModel>().AsSelf().Named<ICurrent<Uid>>(
                        "current_client");

                // Basics: Create Subject

                builder.RegisterType<CreateClientStrategy>().Named<ICreateSubjectStrategy>(
                        "current_client").WithParameter(
                        ResolvedParameter.ForNamed<ICurrent<Uid>>(
                        "current_branch"));
                builder.RegisterType<CreateEmployeeByIdentityViewModel>();
                // Registered only by name, so it can be had only through
                // ResolveNamed("current_employee"). The navigation filler's
                // createEmployeeStratgegy parameter gets it that way, just as createClientStrategy
                // gets the CreateClientStrategy named "current_client".
                builder.RegisterType<CreateEmployeeStrategy>().Named<ICreateSubjectStrategy>(
                        "current_employee");

                // Basics: Current Branch

                builder.RegisterType<CurrentBranchViewModel>()
                    .Named<ICurrent<Uid>>(
                        "current_branch").AsSelf().SingleInstance();

                // Basics: Current Client Label

                builder.RegisterType<CurrentClientLabelViewModel>()
                    .Named<ICurrent<string>>(
                        "current_client_labels").AsSelf().SingleInstance();

                // Basics: Edit StandardDataObject

                builder.RegisterType<EditDataObjectStrategy>()
                    .As<IEditDataObjectStrategy>();
                builder.RegisterType<EditDataObjectViewModel>();

                // Basics: Current Employee

                builder.RegisterType<CurrentEmployeeViewModel>().Named<ICurrent<Uid>>(
                        "current_employee");

                // Basics: Group Manager

                builder.RegisterType<GroupManagerEditStrategy>();

                // Navigation

                builder.RegisterType<NavigationItemFillerAdministration>().As<INavItemProvider>().
                    WithParameter(new ResolvedParameter((pi, ctx) => pi.Name == "createClientStrategy",
                                (pi, ctx) => ctx.ResolveNamed("current_client", pi.ParameterType))).
                    WithParameter(new ResolvedParameter((pi, ctx) => pi.Name == "createEmployeeStratgegy",
                                (pi, ctx) => ctx.ResolveNamed("current_employee", pi.ParameterType)));

                builder.RegisterType<AddressDOEditViewModel>();
                builder.RegisterType<NameDOEditViewModel>();

                // Data: Versicherungsnummer

                builder.RegisterType<VersicherungsnummerEditViewModel>();

                // Data: Personenstammblatt V

                builder.RegisterType<PersonenstammblattVEditViewModel>();

                // XReportCommands

                builder.RegisterType<ScopeEditCommand<BranchAttribute>>().Named<IXReportCommand>(
                        "EditBranchesClient");
                // All three are registered as the same service. Resolving
                // IEnumerable<ISubjectTextHistoryDataProvider> yields all three, while resolving a
                // single one yields the last registered, ClientMasterDataHistoryDataProvider.
                builder.RegisterType<BranchesHistoryDataProvider>().As<ISubjectTextHistoryDataProvider>();
                builder.RegisterType<AbsencesHistoryDataProvider>().As<ISubjectTextHistoryDataProvider>();
                builder.RegisterType<ClientMasterDataHistoryDataProvider>().As<ISubjectTextHistoryDataProvider>();

                // ScopeEditCommand<Name> is registered twice, under "EditMasterdataClient" and
                // under "EditMasterdataEmployee". Each name is its own registration, and each
                // resolve builds a new command.
                builder.RegisterType<ScopeEditCommand<Name>>().Named<IXReportCommand>(
                        "EditMasterdataClient");
                builder.RegisterType<ScopeEditCommand<Absences>>().Named<IXReportCommand>(
                        "EditAbsences");
                // With no lifetime given, every resolve of IXReportCommandProvider runs this
                // lambda and builds a new provider.
                builder.Register(cc =>
                {
                    // The cc passed to the delegate is valid only during this resolve, so a fresh
                    // IComponentContext is resolved and captured for the name lookup, which runs
                    // later.
                    var ctx = cc.Resolve<IComponentContext>();
                    // The lookup maps a command name to its registration. For example,
                    // "EditAbsences" yields a ScopeEditCommand<Absences>, while a name that was
                    // never registered makes ResolveNamed throw.
                    return new XReportCommandProvider(ctx.Resolve<IIsBusyController>(), name => 
                    {
                        try
                        {
                            return ctx.ResolveNamed<IXReportCommand>(name);
                        }
                        catch (Exception ex)
                        {
                            // Any resolve failure, whether a missing name or a failing
                            // constructor, is logged here and not rethrown.
                            this.Log().Error(ex);
                        }
                        // The provider receives null in place of an exception for any name that
                        // cannot be resolved.
                        return null;
                    });
                }).As<IXReportCommandProvider>();
                builder.RegisterType<MasterdataClientViewModel>();
                builder.RegisterType<ScopeEditCommand<Personenstammblatt>>().Named<IXReportCommand>(
                        "EditPersonenstammblatt");
                builder.RegisterType<ScopeEditCommand<Name>>().Named<IXReportCommand>(
                        "EditMasterdataEmployee");
                builder.RegisterType<ScopeEditCommand<BranchAttribute>>().Named<IXReportCommand>(
                        "EditBranchesEmployee");

                // Data: Masterdata Employee

                builder.RegisterType<MasterdataEmployeeViewModel>();

                // VMgr

                builder.RegisterType<VmgrTenantProvider>().SingleInstance();
                builder.RegisterType<LabelsViewModel>();
            }

            // Runs whether or not the WPF registrations were made.
            base.Load(builder);
        }
    }
}
