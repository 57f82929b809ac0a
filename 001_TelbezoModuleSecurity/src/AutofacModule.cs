/*
 * Registers the security module's types with Autofac, but only when the container builder carries
 * an "AppMetadata" property whose IsWpf flag is set; otherwise nothing is registered. The
 * registrations cover the module itself at the SrvWpf session level, two subject-based editors
 * exposed as IDataObjectEditBySubjectIdVM with descriptive metadata, supporting view models and
 * strategies, a navigation item provider, and three keyed XReport commands.
 */
using Autofac;
using Telbezo.Common.Configuration;
using Telbezo.Data;
using Telbezo.Data.DataObject;
using Telbezo.Data.Org;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.Session;
using Telbezo.Infrastructure.XReport;
using Telbezo.Module.Security.Identity;

namespace Telbezo.Module.Security
{
    // ReSharper disable once UnusedType.Global
    public class AutofacModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // A missing key skips every registration, while a value under that key that is not an
            // AppMetadata makes the cast throw InvalidCastException.
            if (builder.Properties.TryGetValue("AppMetadata", out var o) && ((AppMetadata) o).IsWpf)
            {
                builder.RegisterType<SecurityModule>().WithMetadata<ModuleMetadata>(m => m.For(x => x.Level, SessionLevel.SrvWpf)).As<IModule>();
                // Both editors share the group "Bereich" and differ by Sort (5 here, 4 for
                // branches); only the branch editor below carries a Permission value in its
                // metadata.
                builder.RegisterType<BranchGroupDOEditViewModel>()
                    .WithMetadata<DataObjectEditVMMetadata>(
                        am => am
                            .For(m => m.DataObjectInfo, BranchGroup.DoInfo)
                            .For(m => m.SubjectAttribute, SubjectAttribute.Organization)
                            .For(m => m.Title, "Gruppen")
                            .For(m => m.Group, "Bereich")
                            .For(m => m.Sort, 5)
                    ).As<IDataObjectEditBySubjectIdVM>();

                builder.RegisterType<BranchDOEditViewModel>()
                    .WithMetadata<DataObjectEditVMMetadata>(
                        am => am
                            .For(m => m.DataObjectInfo, Branch.DoInfo)
                            .For(m => m.SubjectAttribute, SubjectAttribute.Organization)
                            .For(m => m.Title, "Bereiche")
                            .For(m => m.Group, "Bereich")
                            .For(m => m.Permission, Common.Session.Permissions.UserAdmin)
                            .For(m => m.Sort, 4)
                    ).As<IDataObjectEditBySubjectIdVM>();
                // Registered under its own concrete type only, so it is resolved by that type and
                // not through an interface.
                builder.RegisterType<BranchViewModel>();

                builder.RegisterType<SetNameStrategy>();
                builder.RegisterType<SetPasswordStrategy>();
                builder.RegisterType<SetPasswordViewModel>();
                builder.RegisterType<NavigationItemFillerLogin>().As<INavItemProvider>();
                builder.RegisterType<ServerInfoViewModel>();
                
                // Each command is keyed by name, so consumers resolve IXReportCommand by key; the
                // three keys differ, so all three coexist, and "EditBranchName" is bound to the
                // Address type.
                builder.RegisterType<ScopeEditCommand<BranchGroup>>().Named<IXReportCommand>("EditGroups");
                builder.RegisterType<ScopeEditCommand<Branch>>().Named<IXReportCommand>("EditBranch");
                builder.RegisterType<ScopeEditCommand<Telbezo.Data.Adm.Address>>().Named<IXReportCommand>("EditBranchName");
            }
        }
    }
}
