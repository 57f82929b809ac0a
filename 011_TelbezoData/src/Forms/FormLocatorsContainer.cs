using System.Reflection;
using Google.Protobuf;

namespace Telbezo.Data.Forms;

/// <summary>
/// Finds, by form type number, the form message, its factory and its view model among the types of
/// this assembly (one shared Instance). Only classes with a constructor without parameters are taken,
/// except view models: one that needs services (DelegationViewModel) comes from the activator given
/// to WithActivator (the container, Telbezo.Data.Forms.AutofacModule), else none is made.
/// </summary>
public sealed class FormLocatorsContainer : IFormVMFactory
{
    public static FormLocatorsContainer Instance { get; } = new(typeof(IForm).Assembly);

    private readonly List<(Type Form, Type VM)> _vmTypes = [];

    private Func<Type, object?>? _vmActivator;

    public FormLocatorsContainer(Assembly assembly)
    {
        var types = assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract).ToArray();
        var forms = types.Where(t => typeof(IForm).IsAssignableFrom(t) && !t.IsGenericTypeDefinition && HasEmptyCtor(t)).ToArray();
        FormTypeLocator = new FormTypeLocator(forms.Select(t => (IForm)Activator.CreateInstance(t)!));

        // A factory of its own comes before a generic one closed over the form (QuestionFormFactory<T>).
        var factories = types.Where(t => typeof(IFormFactory).IsAssignableFrom(t) && !t.IsGenericTypeDefinition && HasEmptyCtor(t))
            .Concat(types.Where(t => typeof(IFormFactory).IsAssignableFrom(t) && t.IsGenericTypeDefinition && t.GetGenericArguments().Length == 1)
                .SelectMany(g => forms.Select(f => TryClose(g, f)).OfType<Type>()));
        FormFactoryTypeLocator = new FormFactoryTypeLocator(factories);

        foreach (var vm in types.Where(t => !t.IsGenericTypeDefinition))
        {
            var i = vm.GetInterfaces().FirstOrDefault(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IFormVM<>));
            if (i != null)
                _vmTypes.Add((i.GetGenericArguments()[0], vm));
        }
    }

    /// <summary>
    /// The same locators; view models without a constructor without parameters come from vmActivator.
    /// </summary>
    public FormLocatorsContainer WithActivator(Func<Type, object?> vmActivator)
    {
        var copy = (FormLocatorsContainer)MemberwiseClone();
        copy._vmActivator = vmActivator;
        return copy;
    }

    public FormTypeLocator FormTypeLocator { get; }

    public FormFactoryTypeLocator FormFactoryTypeLocator { get; }

    public IFormFactory? CreateFactory(int formType) =>
        FormFactoryTypeLocator.Locate(formType) is { } t ? (IFormFactory)Activator.CreateInstance(t)! : null;

    /// <summary>
    /// The form parsed from the container; null for an unknown form type.
    /// </summary>
    public IForm? CreateData(IFormContainer container)
    {
        var type = FormTypeLocator.Locate(container).Item1;
        if (type == null) return null;
        var form = (IForm)Activator.CreateInstance(type)!;
        form.MergeFrom(container.Data);
        return form;
    }

    public async Task<(IFormVM, IForm)> Create(FormContext context, IFormContainer formData)
    {
        var form = CreateData(formData);
        return form == null ? (null!, null!) : (await Create(context, form), form);
    }

    /// <summary>
    /// The view model made for the form's own class comes first, else one for an interface it has
    /// (QuestionFormViewModel for IQuestionForm); null when there is none.
    /// </summary>
    public async Task<IFormVM> Create(FormContext context, IForm form)
    {
        var formType = form.GetType();
        var vmType = _vmTypes.Where(x => x.Form == formType).Concat(_vmTypes.Where(x => x.Form.IsAssignableFrom(formType)))
            .Select(x => x.VM).FirstOrDefault();
        var vm = vmType == null ? null : (IFormVM?)(HasEmptyCtor(vmType) ? Activator.CreateInstance(vmType) : _vmActivator?.Invoke(vmType));
        if (vm == null) return null!;
        await vm.SetData(context, form);
        return vm;
    }

    private static bool HasEmptyCtor(Type t) => t.GetConstructor(Type.EmptyTypes) != null;

    private static Type? TryClose(Type generic, Type arg)
    {
        try { return generic.MakeGenericType(arg); }
        catch (ArgumentException) { return null; }
    }
}

/// <summary>
/// Form type number to form class, and a form's name (as in the standards' form lists) to its number.
/// </summary>
public sealed class FormTypeLocator
{
    private readonly Dictionary<int, (Type Type, string Name)> _forms = [];

    public FormTypeLocator(IEnumerable<IForm> forms)
    {
        foreach (var f in forms)
            _forms.TryAdd(f.FormType, (f.GetType(), f.Name));
    }

    /// <summary>
    /// The form class and form type number of the container; a null class for an unknown type.
    /// </summary>
    public (Type?, int) Locate(IFormContainer container) =>
        (_forms.TryGetValue(container.Type, out var f) ? f.Type : null, container.Type);

    /// <summary>
    /// By the name of FormTypes or of the form, ignoring case; 0 (none) when unknown.
    /// </summary>
    public int Locate(string name)
    {
        name = name?.Trim() ?? string.Empty;
        if (Enum.TryParse<FormTypes>(name, true, out var ft) && Enum.IsDefined(ft))
            return (int)ft;
        return _forms.Where(x => string.Equals(x.Value.Name, name, StringComparison.OrdinalIgnoreCase)).Select(x => x.Key).FirstOrDefault();
    }
}

/// <summary>
/// Form type number to the factory class of that form.
/// </summary>
public sealed class FormFactoryTypeLocator
{
    private readonly Dictionary<int, Type> _factories = [];

    public FormFactoryTypeLocator(IEnumerable<Type> factoryTypes)
    {
        foreach (var t in factoryTypes)
            _factories.TryAdd(((IFormFactory)Activator.CreateInstance(t)!).FormType, t);
    }

    public Type? Locate(int formType) => _factories.GetValueOrDefault(formType);
}
