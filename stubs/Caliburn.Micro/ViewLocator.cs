// Stand-in for Caliburn.Micro (WPF part): name-based view location. "A.B.FooViewModel" finds the
// view "A.B.FooView" (with a context: "A.B.Foo.Context"; a model "A.B.Foo" also "A.B.FooView.Context"),
// and sub-namespace mappings let models of one namespace find their views in another.
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Caliburn.Micro;

/// <summary>The assemblies searched for views (filled by BootstrapperBase.SelectAssemblies).</summary>
public static class AssemblySource
{
    public static readonly IObservableCollection<Assembly> Instance = new BindableCollection<Assembly>();

    public static Type? FindTypeByNames(IEnumerable<string> names)
    {
        var assemblies = Instance.Count > 0
            ? Instance.ToList()
            : AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToList();
        foreach (var name in names)
            foreach (var assembly in assemblies)
            {
                var type = assembly.GetType(name, false);
                if (type != null) return type;
            }
        return null;
    }
}

public static class ViewLocator
{
    static readonly List<(string Source, string[] Targets, string Suffix)> SubNamespaceMappings = [];

    /// <summary>
    /// Models in nsSource (or below it) find their views in nsTargets, keeping the part of the
    /// namespace below nsSource; viewSuffix replaces the "ViewModel"/"Model" ending.
    /// </summary>
    public static void AddSubNamespaceMapping(string nsSource, string nsTargets, string viewSuffix = "View")
        => AddSubNamespaceMapping(nsSource, new[] { nsTargets }, viewSuffix);

    public static void AddSubNamespaceMapping(string nsSource, string[] nsTargets, string viewSuffix = "View")
        => SubNamespaceMappings.Add((nsSource, nsTargets, viewSuffix));

    /// <summary>The view type names tried for a model type name, most specific first.</summary>
    public static IEnumerable<string> TransformName(string modelTypeName, object? context)
    {
        var tick = modelTypeName.IndexOf('`');
        if (tick >= 0) modelTypeName = modelTypeName[..tick];
        var dot = modelTypeName.LastIndexOf('.');
        var ns = dot < 0 ? "" : modelTypeName[..dot];
        var name = modelTypeName[(dot + 1)..];

        var candidates = new List<(string Ns, string Suffix)>();
        foreach (var (source, targets, suffix) in SubNamespaceMappings)
        {
            if (ns != source && !ns.StartsWith(source + ".", StringComparison.Ordinal)) continue;
            foreach (var target in targets)
                candidates.Add((target + ns[source.Length..], suffix));
        }
        candidates.Add((ns, "View"));
        if (ns.EndsWith(".ViewModels", StringComparison.Ordinal))
            candidates.Add((ns[..^"ViewModels".Length] + "Views", "View"));

        var baseName = name.EndsWith("ViewModel", StringComparison.Ordinal) ? name[..^"ViewModel".Length]
            : name.EndsWith("Model", StringComparison.Ordinal) ? name[..^"Model".Length]
            : name;
        foreach (var (candidateNs, suffix) in candidates)
        {
            var prefix = candidateNs.Length == 0 ? "" : candidateNs + ".";
            if (context != null)
            {
                yield return prefix + baseName + "." + context;
                // A model without a "ViewModel"/"Model" ending would need a namespace named like
                // itself, which its own assembly cannot declare: its context views sit under its view name.
                if (baseName == name) yield return prefix + baseName + suffix + "." + context;
                continue;
            }
            yield return prefix + baseName + suffix;
            if (baseName != name) yield return prefix + baseName;
        }
    }

    public static Type? LocateTypeForModelType(Type modelType, DependencyObject? displayLocation, object? context)
    {
        foreach (var name in TransformName(modelType.FullName!, context))
            if (name != modelType.FullName && AssemblySource.FindTypeByNames([name]) is { } viewType && typeof(UIElement).IsAssignableFrom(viewType))
                return viewType;
        return null;
    }

    public static UIElement LocateForModelType(Type modelType, DependencyObject? displayLocation, object? context)
    {
        var viewType = LocateTypeForModelType(modelType, displayLocation, context);
        if (viewType == null)
            return new TextBlock { Text = $"Cannot find view for {modelType}." };
        var view = (UIElement)Activator.CreateInstance(viewType)!;
        // Views built in code but declared in XAML load their markup here, as Caliburn.Micro does.
        viewType.GetMethod("InitializeComponent", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes)
            ?.Invoke(view, null);
        return view;
    }

    /// <summary>A model that already has a view for this context (IViewAware) gets it back.</summary>
    public static UIElement LocateForModel(object model, DependencyObject? displayLocation, object? context)
    {
        if (model is UIElement element) return element;
        if (model is IViewAware viewAware && viewAware.GetView(context) is UIElement cached
            && cached is FrameworkElement { Parent: null })
            return cached;
        return LocateForModelType(model.GetType(), displayLocation, context);
    }
}
