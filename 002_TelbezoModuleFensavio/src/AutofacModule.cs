/*
 * Registers, only for WPF hosts, the master-data edit view model with the metadata that places it
 * among the edit screens, plus a keyed edit command for reports. Both registrations are skipped
 * when the builder has no AppMetadata property or that property reports a non-WPF app.
 */
using System;
using Caliburn.Micro;
using Autofac;
using Telbezo.Common.Configuration;
using Telbezo.Data;
using Telbezo.Data.DataObject;
using Telbezo.Data.Fensavio;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Module.Fensavio
{
    public class AutofacModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // The property value is cast straight to AppMetadata, so an entry stored under that
            // key with another type throws here instead of being skipped.
            if (builder.Properties.TryGetValue(nameof(AppMetadata), out object self)
                && ((AppMetadata)self).IsWpf)
            {
                // Exposed only as IDataObjectEditBySubjectIdVM; the metadata (data object, subject
                // kind, title, group, permission, sort position) travels with the registration for
                // consumers that read Autofac metadata.
                builder.RegisterType<FensavioStammdatenEditViewModel>()
                    .WithMetadata<DataObjectEditVMMetadata>(am => am
                        .For(m => m.DataObjectInfo, FensavioStammdaten.DoInfo)
                        .For(m => m.SubjectAttribute, SubjectAttribute.Client)
                        .For(m => m.Title, "Stammdaten fensavio")
                        .For(m => m.Group, "Stammdaten")
                        .For(m => m.Permission, Common.Session.Permissions.Client)
                        .For(m => m.Sort, 5))
                    .As<IDataObjectEditBySubjectIdVM>();

                // Resolved by the key "EditFensavio".
                builder.RegisterType<ScopeEditCommand<FensavioStammdaten>>().Named<IXReportCommand>("EditFensavio");
            }
            base.Load(builder);
        }
    }
}
