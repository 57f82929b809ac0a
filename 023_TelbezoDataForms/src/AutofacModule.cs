using Autofac;

namespace Telbezo.Data.Forms;

/// <summary>
/// Registers the form view models, and the form locator as the IFormVMFactory (008 RNoteViewModel);
/// the form factories are made by the form locator.
/// </summary>
public class AutofacModule : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        // View models that take services (DelegationViewModel) are resolved in the caller's scope.
        builder.Register(ctx =>
        {
            var c = ctx.Resolve<IComponentContext>();
            return FormLocatorsContainer.Instance.WithActivator(t => c.ResolveOptional(t));
        }).As<IFormVMFactory>();

        builder.RegisterAssemblyTypes(ThisAssembly)
            .Where(t => t.Namespace?.StartsWith("Telbezo.Data.Forms") == true && t.Name.EndsWith("ViewModel") && !t.IsAbstract)
            .AsSelf();

        base.Load(builder);
    }
}
