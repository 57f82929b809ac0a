// Stand-in for Microsoft.Xaml.Behaviors.Wpf: behaviors attach to an element (Attach/Detach, or by
// adding them to Interaction.GetBehaviors(element)) and see it as AssociatedObject.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]

namespace Microsoft.Xaml.Behaviors;

public interface IAttachedObject
{
    DependencyObject? AssociatedObject { get; }
    void Attach(DependencyObject dependencyObject);
    void Detach();
}

public abstract class Behavior : Freezable, IAttachedObject
{
    readonly Type _associatedType;
    DependencyObject? _associatedObject;

    internal Behavior(Type associatedType) => _associatedType = associatedType;

    protected DependencyObject? AssociatedObject => _associatedObject;

    DependencyObject? IAttachedObject.AssociatedObject => _associatedObject;

    public void Attach(DependencyObject dependencyObject)
    {
        if (ReferenceEquals(dependencyObject, _associatedObject)) return;
        if (_associatedObject != null) throw new InvalidOperationException("A behavior can be attached to one object only.");
        if (dependencyObject != null && !_associatedType.IsInstanceOfType(dependencyObject))
            throw new InvalidOperationException($"{GetType().Name} attaches to {_associatedType.Name} only.");
        WritePreamble();
        _associatedObject = dependencyObject;
        WritePostscript();
        OnAttached();
    }

    public void Detach()
    {
        OnDetaching();
        WritePreamble();
        _associatedObject = null;
        WritePostscript();
    }

    protected virtual void OnAttached() { }

    protected virtual void OnDetaching() { }

    protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType())!;
}

public abstract class Behavior<T> : Behavior where T : DependencyObject
{
    protected Behavior() : base(typeof(T)) { }

    protected new T AssociatedObject => (T)base.AssociatedObject!;
}

public sealed class BehaviorCollection : FreezableCollection<Behavior>
{
    internal DependencyObject? Owner { get; set; }

    protected override Freezable CreateInstanceCore() => new BehaviorCollection();

    internal void Attach(DependencyObject owner)
    {
        Owner = owner;
        foreach (var behavior in this) behavior.Attach(owner);
        ((System.Collections.Specialized.INotifyCollectionChanged)this).CollectionChanged += (_, e) =>
        {
            // Clearing the collection raises a Reset with no OldItems, so cleared behaviors stay
            // attached in this stub. The library's collection detaches them on a reset.
            foreach (Behavior b in e.OldItems ?? Array.Empty<Behavior>()) b.Detach();
            foreach (Behavior b in e.NewItems ?? Array.Empty<Behavior>()) b.Attach(owner);
        };
    }
}

public static class Interaction
{
    static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
        "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

    public static BehaviorCollection GetBehaviors(DependencyObject obj)
    {
        if (obj.GetValue(BehaviorsProperty) is BehaviorCollection behaviors) return behaviors;
        behaviors = new BehaviorCollection();
        obj.SetValue(BehaviorsProperty, behaviors);
        behaviors.Attach(obj);
        return behaviors;
    }
}
