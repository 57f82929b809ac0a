/*
 * Registers the client-side data services, but only when the container builder's properties hold
 * an AppMetadata marked as client; otherwise Load adds nothing. A per-lifetime-scope
 * IUnitOfWorkManager is built from resolved services around the actor-system engine. ICmdQryEngine
 * is registered to hand out that manager's CmdQryEngine, so consumers in a scope get the full
 * middleware chain rather than the bare engine.
 */
using System.Diagnostics.CodeAnalysis;
using Autofac;
using Autofac.Core;
using Google.Protobuf;
using Telbezo.Common;
using Telbezo.Common.Configuration;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject;
using Telbezo.Data.Read.Cache;
using Telbezo.Data.Settings;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Cache;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Module.Data.CmdQueryEngine;
using Telbezo.Module.Data.Services;
using Telbezo.Module.Data.UnitOfWork;

namespace Telbezo.Module.Data
{
    public class AutofacModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // A value of another type stored under the "AppMetadata" key makes this cast throw.
            if (builder.Properties.TryGetValue("AppMetadata", out var appMetadata) && ((AppMetadata) appMetadata).IsClient)
            {
                builder.RegisterType<CmdQueryActorSystem>().SingleInstance(); // tobe used only once!!

                // No lifetime is given, so Autofac creates a new engine per resolve; each one
                // wraps the single actor system.
                builder.RegisterType<ActorSystemCmdQueryEngine>();
                var dataObjectTypeRegistry = DataObjectTypeProvider.GetInstance<DataObjectTypeRegistry>();
                builder.RegisterInstance(dataObjectTypeRegistry);
                
                builder.Register(sp =>
                    {
                        var subjectCache = sp.Resolve<ISubjectTextCache>();
                        var authenticationContext = sp.Resolve<IAuthenticationContext>();
                        var cacheProvider        = sp.Resolve<ICachingProvider>();
                        // Resolved as the concrete type: asking for ICmdQryEngine here would
                        // resolve this same manager registration again.
                        var baseEngine           = sp.Resolve<ActorSystemCmdQueryEngine>();
                        var systemClock         = sp.Resolve<ISystemClock>();

                        // Resolved, so the client's decorators (019: edit contexts that report failed saves) apply.
                        var builder = sp.ResolveOptional<UoWContextBuilder>() ?? new UoWContextBuilder();

                        // The error-dialog middleware is added only when both a dialog manager
                        // factory and a logout strategy are registered, and it goes onto the
                        // builder before the manager adds its own middleware.
                        if (sp.TryResolve(out Func<IDialogManager>? dialogManager) 
                            && sp.TryResolve(out ILogoutStrategy? logoutStrategy))
                        {
                            builder.Add(new ShowErrormessageToUserMiddleware(dialogManager, () => logoutStrategy.Logout()));
                        }

                        return new TelbezoUoWManager(subjectCache, authenticationContext, cacheProvider, baseEngine, systemClock, builder);
                    })
                    .As<IUnitOfWorkManager>()
                    .InstancePerLifetimeScope();

                builder.Register<ICmdQryEngine>((sp) =>
                {
                    var uowManager = sp.Resolve<IUnitOfWorkManager>();
                    return uowManager.CmdQryEngine;
                });
            }

            base.Load(builder);
        }
    }
}
