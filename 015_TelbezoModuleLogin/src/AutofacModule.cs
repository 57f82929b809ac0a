using Autofac;
using Telbezo.Common.Configuration;
using Telbezo.Common.Session;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.Session;
using Telbezo.Module.Login.Authentication;

namespace Telbezo.Module.Login;

/// <summary>
/// The desktop client's sign-in: authentication service (also the authentication context of every
/// query), login screens, logout and auto-logout. The bridges and the login module start before
/// the login level, so they listen before anyone signs in.
/// </summary>
public class AutofacModule : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        if (builder.Properties.TryGetValue("AppMetadata", out var o) && ((AppMetadata)o).IsWpf)
        {
            builder.RegisterType<AuthenticationService>().As<IAuthenticationService>().As<IAuthenticationContext>().SingleInstance();
            builder.RegisterType<IdentityInfoProvider>().As<IIdentityInfoProvider>();
            builder.RegisterType<CookieStrategy>().SingleInstance();
            builder.RegisterType<LogoutStrategy>().As<ILogoutStrategy>().SingleInstance();
            builder.RegisterType<AutoLogoutController>().SingleInstance();

            builder.RegisterType<AuthenticationSessionControllerBridge>();
            // Single instance: the event aggregator holds its subscribers weakly, so the container keeps it alive.
            builder.RegisterType<TokenResolvedToAuthenticationServiceBridge>().SingleInstance();
            builder.RegisterType<AuthModule>().WithMetadata<ModuleMetadata>(m => m.For(x => x.Level, SessionLevel.Server)).As<IModule>();
            builder.RegisterType<LoginModule>().WithMetadata<ModuleMetadata>(m => m.For(x => x.Level, SessionLevel.Server)).As<IModule>();

            builder.RegisterType<LoginViewModel>();
            builder.RegisterType<LoginWithWebViewViewModel>();
            builder.RegisterType<LoginWithDeviceCodeFlowStategy>();
            builder.RegisterType<LoginWithDeviceFlowViewModel>();
            builder.RegisterType<UpdateAddressConfigurator>();
            builder.RegisterType<NavigationItemFillerLogin>().As<INavItemProvider>();
        }

        base.Load(builder);
    }
}
