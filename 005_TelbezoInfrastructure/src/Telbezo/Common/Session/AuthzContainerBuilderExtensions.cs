/*
 * Adds an authorization check to every component registration in the container. A stage at the
 * start of each registration pipeline lets resolution finish first. It then looks for an
 * AuthzAttribute on the resolved instance's runtime type, including inherited ones, and asks
 * IContextPolicyClient whether that permission is granted. A denied permission only writes a
 * warning: the instance is still returned and resolution is never blocked.
 */
using Autofac;
using System.Linq;
using System.Reflection;
using Autofac.Core;
using Autofac.Core.Resolving.Pipeline;
using Telbezo.Common;

namespace Telbezo.Common.Session
{
    public static class AuthzContainerBuilderExtensions
    {
        #region Public Methods (1) 

        /// <summary>
        /// Anstoss des AG Prinzips
        /// </summary>
        public static ContainerBuilder CheckAuthz(this ContainerBuilder containerBuilder)
        {
            containerBuilder.ComponentRegistryBuilder.Registered += (sender, args) =>
            {
                args.ComponentRegistration.PipelineBuilding += (sender2, pipeline) =>
                {
                    pipeline.Use(PipelinePhase.RegistrationPipelineStart, (c, next) =>
                    {
                        // Calling next first means c.Instance is the created object when the
                        // attribute is read.
                        next(c);

                        var authzAttrib = c.Instance.GetType().GetCustomAttributes(typeof(AuthzAttribute), true).Cast<AuthzAttribute>().FirstOrDefault();
                        if (authzAttrib != null)
                        {
                            var hasPermission = c.Resolve<IContextPolicyClient>().HasPermission(authzAttrib.Permission);
                            
                            // async (fire and forget)
                            if (!hasPermission.IsCompleted)
                            {
                                // A pending check is not awaited, so the warning is logged later
                                // from the continuation, after the instance has already been
                                // handed out.
                                hasPermission.ContinueWith(x =>
                                {
                                    if (!x.Result)
                                    {
                                        var log = typeof(AuthzContainerBuilderExtensions).Log();
                                        log.Warn($"CheckAutzAsync: {c.Instance?.GetType().Name} ({authzAttrib.Permission})");
                                    }
                                });

                            }
                            else if (!hasPermission.Result)
                            {
                                // An already completed check is read synchronously, so this
                                // warning is logged before resolution returns.
                                typeof(AuthzContainerBuilderExtensions).Log().Warn("CheckAutz: " + c.Instance?.GetType().Name );
                            }
                        }
                    });
                };
            };

            return containerBuilder;
        }

        #endregion Public Methods 
    }
}
