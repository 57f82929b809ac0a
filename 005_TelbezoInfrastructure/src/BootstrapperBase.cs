using System.Reflection;
using System.Windows;
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using Telbezo.Common;
using Telbezo.Common.Composition;
using Telbezo.Common.Configuration;
using Telbezo.Common.Session;

namespace Telbezo.Infrastructure;

/// <summary>
/// Starts the desktop client: builds the Autofac container from the modules of the composition
/// assemblies (marked as WPF program through "AppMetadata"), hands it to Caliburn and
/// TdAppContext, and shows TShell as the root view.
/// </summary>
public abstract class BootstrapperBase<TShell> : Caliburn.Micro.BootstrapperBase
    where TShell : class
{
    IContainer _container;

    protected BootstrapperBase()
    {
        Initialize();
    }

    /// <summary>
    /// The assemblies whose Autofac modules make up the program.
    /// </summary>
    protected virtual IEnumerable<Assembly> SelectCompositionAssemblies() => SelectAssemblies();

    /// <summary>
    /// Services registered the Microsoft.Extensions way (logging, caches); they end up in the
    /// container.
    /// </summary>
    protected virtual void ConfigureServices(IServiceCollection services)
    {
    }

    protected override void Configure()
    {
        var builder = new ContainerBuilder();
        builder.Properties["AppMetadata"] = AppMetadata.ForWpf();
        builder.CheckAuthz();

        var services = new ServiceCollection();
        ConfigureServices(services);
        builder.Populate(services);

        builder.RegisterType<Caliburn.Micro.EventAggregator>().As<Caliburn.Micro.IEventAggregator>().SingleInstance();
        builder.RegisterAssemblyModules(SelectCompositionAssemblies().Where(x => x != null).Distinct().ToArray());

        _container = builder.Build();
        TdAppContext.Instance.Set<ICompositionProvider>(new AutofacCompositionProvider(_container));
    }

    protected override object GetInstance(Type service, string key) =>
        string.IsNullOrEmpty(key) ? _container.Resolve(service) : _container.ResolveNamed(key, service);

    protected override IEnumerable<object> GetAllInstances(Type service) =>
        ((System.Collections.IEnumerable)_container.Resolve(typeof(IEnumerable<>).MakeGenericType(service))).Cast<object>();

    protected override void BuildUp(object instance) => _container.InjectProperties(instance);

    protected override async void OnStartup(object sender, StartupEventArgs e)
    {
        try
        {
            await DisplayRootViewForAsync<TShell>();
        }
        catch (Exception ex)
        {
            this.Log().Error(ex);
            throw;
        }
    }

    protected override void OnExit(object sender, EventArgs e) => _container?.Dispose();

    /// <summary>
    /// ICompositionProvider over the container; a contract name selects a named registration.
    /// </summary>
    sealed class AutofacCompositionProvider(IContainer container) : ICompositionProvider
    {
        public T GetInstance<T>() => container.Resolve<T>();

        public object GetInstance(Type type, string contractName = null) =>
            string.IsNullOrEmpty(contractName)
                ? container.ResolveOptional(type)
                : container.ResolveOptionalService(new Autofac.Core.KeyedService(contractName, type));

        public IEnumerable<object> GetInstances(Type type, string contractName = null)
        {
            var many = typeof(IEnumerable<>).MakeGenericType(type);
            var result = string.IsNullOrEmpty(contractName) ? container.Resolve(many) : container.ResolveNamed(contractName, many);
            return ((System.Collections.IEnumerable)result).Cast<object>();
        }
    }
}
