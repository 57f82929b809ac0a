// Stand-in for Caliburn.Micro (WPF part): cal:Message.Attach. "Method(args)" or
// "[Event Name] = [Action Method(args)]" (several separated by ';') calls the method on the first
// DataContext up the tree that has it; a "CanMethod" property, or a "CanMethod" method taking the
// same arguments (evaluated again when the target raises PropertyChanged for it), guards it.
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace Caliburn.Micro;

public static partial class Message
{
    public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached(
        "Attach", typeof(string), typeof(Message), new PropertyMetadata(null, OnAttachChanged));

    public static string GetAttach(DependencyObject d) => (string)d.GetValue(AttachProperty);
    public static void SetAttach(DependencyObject d, string value) => d.SetValue(AttachProperty, value);

    [GeneratedRegex(@"^\s*\[\s*Event\s+(?<event>\w+)\s*\]\s*=\s*\[\s*Action\s+(?<action>.+?)\s*\]\s*$", RegexOptions.IgnoreCase)]
    private static partial Regex LongForm();

    [GeneratedRegex(@"^\s*(?<method>\w+)\s*(\((?<args>.*)\))?\s*$")]
    private static partial Regex ActionForm();

    static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Only the first value set is read: once OldValue is non-null, later changes are ignored
        // and the handlers already added stay, whereas Caliburn.Micro removes the old triggers and
        // parses the new text.
        if (d is not FrameworkElement element || e.NewValue is not string text || e.OldValue != null) return;
        foreach (var part in text.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            var longForm = LongForm().Match(part);
            var eventName = longForm.Success ? longForm.Groups["event"].Value : DefaultEvent(element);
            var action = ActionForm().Match(longForm.Success ? longForm.Groups["action"].Value : part);
            if (!action.Success) throw new FormatException($"Message.Attach: cannot read '{part}'.");
            var trigger = new ActionTrigger(element, action.Groups["method"].Value, SplitArgs(action.Groups["args"].Value));
            var evt = element.GetType().GetEvent(eventName)
                ?? throw new ArgumentException($"Message.Attach: {element.GetType().Name} has no event '{eventName}'.");
            evt.AddEventHandler(element, Delegate.CreateDelegate(evt.EventHandlerType!, trigger, ActionTrigger.InvokeMethod));
            element.DataContextChanged += (_, _) => trigger.UpdateGuard();
            trigger.UpdateGuard();
        }
    }

    static string DefaultEvent(FrameworkElement element) => element switch
    {
        ButtonBase or MenuItem => "Click",
        TextBox => "TextChanged",
        PasswordBox => "PasswordChanged",
        Selector => "SelectionChanged",
        _ => "Loaded",
    };

    static string[] SplitArgs(string args)
    {
        var result = new List<string>();
        var current = new System.Text.StringBuilder();
        char? quote = null;
        foreach (var c in args)
        {
            if (quote != null) { if (c == quote) quote = null; current.Append(c); }
            else if (c is '\'' or '"') { quote = c; current.Append(c); }
            else if (c == ',') { result.Add(current.ToString().Trim()); current.Clear(); }
            else current.Append(c);
        }
        if (current.ToString().Trim().Length > 0 || result.Count > 0) result.Add(current.ToString().Trim());
        return result.ToArray();
    }

    sealed class ActionTrigger(FrameworkElement source, string methodName, string[] args)
    {
        public static readonly MethodInfo InvokeMethod = typeof(ActionTrigger).GetMethod(nameof(Invoke))!;

        /// <summary>The first DataContext from the source upwards with a method of this name and arity.</summary>
        (object Target, MethodInfo Method)? FindTarget()
        {
            for (DependencyObject? d = source; d != null; d = Parent(d))
            {
                if (d is not FrameworkElement fe || fe.DataContext is not { } dc) continue;
                var method = dc.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
                if (method != null) return (dc, method);
            }
            return null;
        }

        static DependencyObject? Parent(DependencyObject d) =>
            (d is Visual ? VisualTreeHelper.GetParent(d) : null) ?? LogicalTreeHelper.GetParent(d);

        bool _guardBound;

        public void UpdateGuard()
        {
            if (_guardBound) { BindingOperations.ClearBinding(source, UIElement.IsEnabledProperty); _guardBound = false; }
            if (BindingOperations.GetBindingExpressionBase(source, UIElement.IsEnabledProperty) != null) return;
            if (FindTarget() is not { } found) return;
            var guard = found.Target.GetType().GetProperty("Can" + methodName, BindingFlags.Public | BindingFlags.Instance);
            if (guard?.PropertyType == typeof(bool))
            {
                source.SetBinding(UIElement.IsEnabledProperty, new Binding(guard.Name) { Source = found.Target, Mode = BindingMode.OneWay });
                _guardBound = true;
            }
            else if (GuardMethod(found.Target) != null)
            {
                source.IsEnabled = GuardAllows(found);
                if (found.Target is System.ComponentModel.INotifyPropertyChanged inpc && !ReferenceEquals(_watched, inpc))
                {
                    _watched = inpc;
                    inpc.PropertyChanged += (_, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "Can" + methodName)
                            source.Dispatcher.Invoke(UpdateGuard);
                    };
                }
            }
        }

        object? _watched;

        MethodInfo? GuardMethod(object target) => target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == "Can" + methodName && m.ReturnType == typeof(bool) && m.GetParameters().Length == args.Length);

        bool GuardAllows((object Target, MethodInfo Method) found)
        {
            if (GuardMethod(found.Target) is not { } guard) return true;
            var context = new ActionExecutionContext { Source = source, Target = found.Target, Method = guard, View = source };
            return guard.Invoke(found.Target, MessageBinder.DetermineParameters(context, args, guard.GetParameters())) is true;
        }

        public async void Invoke(object sender, EventArgs e)
        {
            if (FindTarget() is not { } found)
                throw new InvalidOperationException($"No target found for method {methodName}.");
            var guard = found.Target.GetType().GetProperty("Can" + methodName, BindingFlags.Public | BindingFlags.Instance);
            // Guards are checked again on every invocation here; Caliburn.Micro only does so when
            // ActionMessage.EnforceGuardsDuringInvocation is set, which is off by default.
            if (guard?.GetValue(found.Target) is false || !GuardAllows(found)) return;
            var context = new ActionExecutionContext
            {
                Source = source,
                EventArgs = e,
                Target = found.Target,
                Method = found.Method,
                View = Window.GetWindow(source) as DependencyObject ?? source,
            };
            var values = MessageBinder.DetermineParameters(context, args, found.Method.GetParameters());
            if (found.Method.Invoke(found.Target, values) is Task task) await task;
        }
    }
}

/// <summary>What an action is run with; the special values ($eventArgs, ...) read from it.</summary>
public class ActionExecutionContext
{
    public FrameworkElement Source { get; set; } = null!;
    public object? EventArgs { get; set; }
    public object Target { get; set; } = null!;
    public MethodInfo Method { get; set; } = null!;
    public DependencyObject View { get; set; } = null!;
}
