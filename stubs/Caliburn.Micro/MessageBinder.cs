// Stand-in for Caliburn.Micro (WPF part): turns the argument texts of cal:Message.Attach into
// values: special values ($eventArgs, $dataContext, $source, $view, $executionContext and those
// added to SpecialValues, also with a property: $dataContext.Name), element names (their main value),
// quoted strings and literals.
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Caliburn.Micro;

public static class MessageBinder
{
    public static readonly Dictionary<string, Func<ActionExecutionContext, object?>> SpecialValues = new(StringComparer.OrdinalIgnoreCase)
    {
        ["$eventArgs"] = c => c.EventArgs,
        ["$dataContext"] = c => c.Source.DataContext,
        ["$source"] = c => c.Source,
        ["$executionContext"] = c => c,
        ["$view"] = c => c.View,
    };

    public static object?[] DetermineParameters(ActionExecutionContext context, string[] texts, ParameterInfo[] parameters)
    {
        var values = new object?[parameters.Length];
        for (var i = 0; i < parameters.Length; i++)
            values[i] = CoerceValue(parameters[i].ParameterType, Evaluate(context, texts[i]));
        return values;
    }

    static object? Evaluate(ActionExecutionContext context, string text)
    {
        if (SpecialValues.TryGetValue(text, out var resolver)) return resolver(context);
        if (text.StartsWith('$') && text.IndexOf('.') is > 0 and var at && SpecialValues.TryGetValue(text[..at], out var special))
            return special(context) is { } value ? value.GetType().GetProperty(text[(at + 1)..])?.GetValue(value) : null;
        if (text.Length >= 2 && (text[0] == '\'' || text[0] == '"') && text[^1] == text[0]) return text[1..^1];
        var dot = text.IndexOf('.');
        var name = dot < 0 ? text : text[..dot];
        if (name.Length > 0 && char.IsLetter(name[0]) && context.Source.FindName(name) is FrameworkElement named)
        {
            if (dot < 0) return MainValue(named);
            return named.GetType().GetProperty(text[(dot + 1)..])?.GetValue(named);
        }
        return text;
    }

    static object? MainValue(FrameworkElement element) => element switch
    {
        TextBox t => t.Text,
        PasswordBox p => p.Password,
        Selector s => s.SelectedItem,
        ToggleButton b => b.IsChecked,
        RangeBase r => r.Value,
        DatePicker d => d.SelectedDate,
        _ => element.DataContext,
    };

    public static object? CoerceValue(Type destinationType, object? providedValue)
    {
        if (providedValue == null)
            return destinationType.IsValueType && Nullable.GetUnderlyingType(destinationType) == null ? Activator.CreateInstance(destinationType) : null;
        if (destinationType.IsInstanceOfType(providedValue)) return providedValue;
        var target = Nullable.GetUnderlyingType(destinationType) ?? destinationType;
        if (providedValue is string s)
        {
            if (target.IsEnum) return Enum.Parse(target, s, true);
            var converter = TypeDescriptor.GetConverter(target);
            if (converter.CanConvertFrom(typeof(string))) return converter.ConvertFromInvariantString(s);
        }
        // A value that Convert.ChangeType cannot convert throws here, while Caliburn.Micro catches
        // that failure and returns the destination type's default value.
        if (providedValue is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
            return Convert.ChangeType(providedValue, target, System.Globalization.CultureInfo.InvariantCulture);
        return providedValue;
    }
}
