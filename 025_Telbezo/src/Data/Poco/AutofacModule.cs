/*
 * Registers the application's scope, provider and strategy types with an Autofac container when
 * the module is added to a ContainerBuilder. All but one are registered as their own concrete
 * type. Each is therefore resolved by that type and gets its constructor dependencies from the
 * container.
 */
using Autofac;
using Autofac.Core;
using Autofac.Core.Registration;
using Autofac.Features.AttributeFilters;
using Autofac.Features.Indexed;
using Telbezo.Data.Scopes;
using Telbezo.Data.Scopes.Care;

namespace Telbezo.Data.Poco;

public class AutofacModule : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        // With no lifetime given, Autofac creates a new instance on every resolve.
        builder.RegisterType<ContributionsScope>();
        builder.RegisterType<AbsencesScope>();
        builder.RegisterType<BranchesClientScope>();
        builder.RegisterType<ClientListScope>();
        builder.RegisterType<HausarztlisteScope>();
        builder.RegisterType<MasterdataClientScope>();
        builder.RegisterType<PersonenstammblattScope>();
        builder.RegisterType<EmployeeMasterdataScope>();
        builder.RegisterType<BranchesEmployeeScope>();
        builder.RegisterType<EmployeeMasterdataScope>();
        builder.RegisterType<SubjectEngagementScopeFactory>();
        builder.RegisterType<RNotesScope>();
        builder.RegisterType<PlansScope>();
        builder.RegisterType<TasksScope>();
        builder.RegisterType<LVReportScope>();
        builder.RegisterType<FensavioStammdatenScope>();
        builder.RegisterType<BranchInfoScope>();
        builder.RegisterType<DocumentationListNameProvider>();
        builder.RegisterType<DocumentationListPackageProvider>();
        builder.RegisterType<DocumentationListScopesProvider>();
        builder.RegisterType<SigningDataScope>();
        builder.RegisterType<PlanReasonScope>();
        builder.RegisterType<PlansDataScope>();
        builder.RegisterType<MediScope>();
        builder.RegisterType<MediDataScope>();
        builder.RegisterType<PlanReasonsFormStrategy>();
        builder.RegisterType<TasksDataScope>();
        builder.RegisterType<PTaskProvider>();
        builder.RegisterType<GroupsScope>();
        // As replaces the default self-registration, so SettingService can be reached only through
        // ISettingService.
        builder.RegisterType<Infrastructure.SettingService>().As<Setting.ISettingService>();
        builder.RegisterType<EngagementsListScope>();

        base.Load(builder);
    }
}
