using Autofac;
using Telbezo.Data.Forms.Anamneses;
using Telbezo.Data.Forms.Biographies;
using Telbezo.Data.Forms.Delegations;
using Telbezo.Data.Forms.Onkologisch;
using Telbezo.Data.Forms.Palliativ;
using Telbezo.Data.Forms.Psychochecks;
using Telbezo.Data.Forms.Questions;
using Telbezo.Data.Forms.Ratings;
using Telbezo.Data.Forms.Wunde;

namespace Telbezo.Data.Forms;

/// <summary>
/// Registers the form factories (each as itself and as IFormFactory, so all of them can be resolved
/// together), the form view models, and the form locator as the IFormVMFactory (008 RNoteViewModel).
/// </summary>
public class AutofacModule : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterType<BiographyFactory>().AsSelf().As<IFormFactory>();
        builder.RegisterType<PsychocheckFactory>().AsSelf().As<IFormFactory>();
        builder.RegisterType<BradenFactory>().AsSelf().As<IFormFactory>();
        builder.RegisterType<QuestionFormFactory<Besd>>().AsSelf().As<IFormFactory>();
        builder.RegisterType<QuestionFormFactory<Notfall>>().AsSelf().As<IFormFactory>();
        builder.RegisterType<QuestionFormFactory<HkpVAssessment>>().AsSelf().As<IFormFactory>();
        builder.RegisterType<QuestionFormFactory<NNN>>().AsSelf().As<IFormFactory>();
        builder.RegisterType<BAssFactory>().AsSelf().As<IFormFactory>();
        builder.RegisterType<WundbeschreibungenFactory>().AsSelf().As<IFormFactory>();
        builder.RegisterType<PalliativDataFactory>().AsSelf().As<IFormFactory>();
        builder.RegisterType<PaediatricPalliativDataFactory>().AsSelf().As<IFormFactory>();
        builder.RegisterType<OncologicalDataFactory>().AsSelf().As<IFormFactory>();
        builder.RegisterType<DelegationFactory>().AsSelf().As<IFormFactory>();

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
