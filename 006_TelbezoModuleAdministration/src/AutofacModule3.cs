/*
 * Registers named information providers keyed by Uid, plus an IInformationProviderFactory that
 * hands them out by name, but only when the builder's "AppMetadata" property reports IsClient.
 * Every named provider is a single instance. Most are wrapped in UpdateDataInfoHandlerDecorator,
 * which is given the event aggregator, the provider, a DoInfo value and an action, and the
 * registration exposes the decorator's Instance. The action either resets the whole provider or
 * calls RemoveAndCatch with the message's SubjectId. The factory takes five delegates, one per
 * value type (string, long, Address, GroupInfo, LocalDate), each resolving a provider by name.
 */
using Autofac;
using System;
using Telbezo.Common;
using Telbezo.Common.Configuration;
using Telbezo.Data;
using Telbezo.Module.Administration.CreateSubject;
using Telbezo.Data.Org;
using Telbezo.Module.Administration.Labels;
using Telbezo.Data.Cqrs;
using Telbezo.Module.Administration.StammdatenC;
using Telbezo.Module.Administration.VereinsManager;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Adm;
using Name = Telbezo.Data.Adm.Name;
using Telbezo.Data.DataObject.Store;
using Telbezo.Index;
using Telbezo.Common.Services;
using Autofac.Core;
using Telbezo.Module.Data;
using Telbezo.Index.Client;
using Telbezo.Data.Services;

using Telbezo.Utils;

namespace Telbezo.Module.Administration
{
    public class AutofacModule3 : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            string key = "AppMetadata";
            object v;

            // Same key and cast rule as the WPF module, but here the branch is chosen by IsClient.
            if (builder.Properties.TryGetValue(key, out v) && ((AppMetadata)v).IsClient)
            {
                // Plain RegisterType providers such as "branch", "standard", "birthdate", "ssn"
                // and "srs" get their constructor dependencies from the container. They are not
                // decorated, so no change-message action is attached to them.
                builder.RegisterType<BranchNameProvider>()
                    .Named<IInformationProvider<string, Uid>>("branch")
                    .SingleInstance();
                // One service type, IInformationProvider<GroupInfo, Uid>, is registered under
                // three names: "groupClient", "groupEmployee" and "groups". Only the name passed
                // to ResolveNamed tells them apart.
                builder.RegisterType<GroupClientInfoProvider>()
                    .Named<IInformationProvider<GroupInfo, Uid>>("groupClient")
                    .SingleInstance();
                builder.RegisterType<GroupEmployeeInfoProvider>()
                    .Named<IInformationProvider<GroupInfo, Uid>>("groupEmployee")
                    .SingleInstance();

                builder.RegisterType<StandardReasonTitleProvider>()
                    .Named<IInformationProvider<string, Uid>>("standard")
                    .SingleInstance();

                // Because of SingleInstance, this lambda runs once, on first resolve, and the same
                // decorator Instance is returned every time after that.
                builder.Register(ctx =>
                {
                    var provider = new GroupInfoProvider(ctx.Resolve<ICmdQryEngine>());
                    // The action discards the message and calls Reset on the whole provider. The
                    // subject-keyed providers below act only on m.SubjectId.
                    return new UpdateDataInfoHandlerDecorator<GroupInfoProvider>(
                            ctx.Resolve<IEventAggregator>(),
                            provider, BranchGroup.DoInfo, (x, _) => x.Reset()).Instance;
                })
                    .Named<IInformationProvider<GroupInfo, Uid>>("groups")
                    .SingleInstance();

                // Subject Address Provider

                builder.Register(ctx =>
                {
                    // The only Address-valued provider; its decorator is tied to Address.DoInfo,
                    // not Name.DoInfo.
                    var provider = new SubjectAddressProvider(ctx.Resolve<ICmdQryEngine>());
                    return new UpdateDataInfoHandlerDecorator<SubjectAddressProvider>(
                        ctx.Resolve<IEventAggregator>(),
                        provider, Address.DoInfo, (x, m) => x.RemoveAndCatch(m.SubjectId)).Instance;
                })
                .Named<IInformationProvider<Address, Uid>>("address")
                .SingleInstance();

                // Subject Attribute Provider
                builder.Register(ctx =>
                {
                    var provider = new SubjectAttributeProvider(ctx.Resolve<ICmdQryEngine>());
                    // This provider returns long values, yet its decorator is tied to Name.DoInfo
                    // like the name-based providers.
                    return new UpdateDataInfoHandlerDecorator<SubjectAttributeProvider>(
                        ctx.Resolve<IEventAggregator>(),
                        provider, Name.DoInfo, (x, m) => x.RemoveAndCatch(m.SubjectId)).Instance;
                })
                .Named<IInformationProvider<long, Uid>>("subjectAttribute")
                .SingleInstance();

                // Labels Provider

                builder.RegisterType<SubjectInitialProvider>();
                // SubjectInitialProvider is registered as its own type so the container builds its
                // dependencies. The singleton keeps the one instance resolved here, while
                // resolving SubjectInitialProvider directly elsewhere gives a separate,
                // undecorated instance.
                builder.Register(ctx =>
                {
                    var provider = ctx.Resolve<SubjectInitialProvider>();
                    return new UpdateDataInfoHandlerDecorator<SubjectInitialProvider>(
                            ctx.Resolve<IEventAggregator>(),
                            provider, Name.DoInfo, (x, m) => x.RemoveAndCatch(m.SubjectId)).Instance;
                })
                    .Named<IInformationProvider<string, Uid>>("initial")
                    .SingleInstance();
                // Same arrangement as SubjectInitialProvider: the concrete type is registered so
                // the "allinitials" lambda below can resolve it.
                builder.RegisterType<SubjectTextInitialProvider>();
                // "allinitials" is registered again further down. That later registration keeps
                // the existing default, so ResolveNamed returns this decorated one for the name.
                builder.Register(ctx =>
                {
                    var provider = ctx.Resolve<SubjectTextInitialProvider>();
                        
                    return new UpdateDataInfoHandlerDecorator<SubjectTextInitialProvider>(
                        ctx.Resolve<IEventAggregator>(),
                        provider, Name.DoInfo, (x, m) => x.RemoveAndCatch(m.SubjectId)).Instance;
                })
                    .Named<IInformationProvider<string, Uid>>("allinitials")
                    .SingleInstance();

                // birthdate, ssn, badge, labels, name
                builder.RegisterType<SubjectBirthDateProvider>()
                    .Named<IInformationProvider<LocalDate, Uid>>("birthdate")
                    .SingleInstance();

                // Not decorated, so no change-message action is attached to the SSN provider.
                builder.RegisterType<SubjectSsnProvider>()
                    .Named<IInformationProvider<string, Uid>>("ssn")
                    .SingleInstance();

                // "badge", "labels" and "name" follow one pattern: built directly on
                // ICmdQryEngine, decorated, and keyed to Name.DoInfo with
                // RemoveAndCatch(m.SubjectId).
                builder.Register(ctx =>
                {
                    var provider = new SubjectBadgeProvider(ctx.Resolve<ICmdQryEngine>());
                    return new UpdateDataInfoHandlerDecorator<SubjectBadgeProvider>(
                        ctx.Resolve<IEventAggregator>(),
                        provider, Name.DoInfo, (x, m) => x.RemoveAndCatch(m.SubjectId)).Instance;
                })
                .Named<IInformationProvider<string, Uid>>("badge")
                .SingleInstance();

                builder.Register(ctx =>
                {
                    var provider = new SubjectLabelsProvider(ctx.Resolve<ICmdQryEngine>());
                    return new UpdateDataInfoHandlerDecorator<SubjectLabelsProvider>(
                        ctx.Resolve<IEventAggregator>(),
                        provider, Name.DoInfo, (x, m) => x.RemoveAndCatch(m.SubjectId)).Instance;
                })
                .Named<IInformationProvider<string, Uid>>("labels")
                .SingleInstance();

                builder.Register(ctx =>
                {
                    var provider = new SubjectNameProvider(ctx.Resolve<ICmdQryEngine>());
                    return new UpdateDataInfoHandlerDecorator<SubjectNameProvider>(
                        ctx.Resolve<IEventAggregator>(),
                        provider, Name.DoInfo, (x, m) => x.RemoveAndCatch(m.SubjectId)).Instance;
                })
                .Named<IInformationProvider<string, Uid>>("name")
                .SingleInstance();

                // Registered last for "allinitials" but keeps the existing default, so ResolveNamed
                // returns the decorated provider above. This unwrapped one is not refreshed by change messages.
                builder.Register(ctx =>
                {
                    return new SubjectTextInitialsProvider(ctx.Resolve<ICmdQryEngine>());
                })
                .Named<IInformationProvider<string, Uid>>("allinitials")
                .SingleInstance()
                .PreserveExistingDefaults();

                // The second long-valued provider. Its decorator is tied to Tenant.DoInfo and
                // still removes by m.SubjectId.
                builder.Register(ctx =>
                {
                    var provider = new TenantTypeProvider(ctx.Resolve<ICmdQryEngine>());
                    return new UpdateDataInfoHandlerDecorator<TenantTypeProvider>(
                        ctx.Resolve<IEventAggregator>(),
                        provider, Tenant.DoInfo, (x, m) => x.RemoveAndCatch(m.SubjectId)).Instance;
                })
                    .Named<IInformationProvider<long, Uid>>("tenanttype")
                    .SingleInstance();

                builder.RegisterType<StandardReasonSystemProvider>()
                    .Named<IInformationProvider<string, Uid>>("srs")
                    .SingleInstance();

                // The factory has the default per-dependency lifetime, so each resolve builds a
                // new factory, but the providers it returns are the singletons above.
                builder.Register(ctx =>
                {
                    // Captured for the same reason as in the XReport provider: the lambda's ctx
                    // must not be used after this resolve returns.
                    var c = ctx.Resolve<IComponentContext>();
                    // For example, the string delegate given "initial" returns the decorated
                    // SubjectInitialProvider singleton. An unregistered name makes ResolveNamed
                    // throw, and nothing here catches it.
                    return new InformationProviderFactory(
                        n => c.ResolveNamed<IInformationProvider<string, Uid>>(n),
                        n => c.ResolveNamed<IInformationProvider<long, Uid>>(n),
                        n => c.ResolveNamed<IInformationProvider<Address, Uid>>(n),
                        n => c.ResolveNamed<IInformationProvider<GroupInfo, Uid>>(n),
                        n => c.ResolveNamed<IInformationProvider<LocalDate, Uid>>(n));})
                    .As<IInformationProviderFactory>();
            }
                // Runs whether or not the client registrations were made.
                base.Load(builder);
        }
    }
}
