/*
 * Exposes a two-way bindable Localization property and marks the control empty whenever the new
 * value is null or has no name.
 */
using System.Windows;

using Telbezo.Data.Documents;
using Localization = Telbezo.Data.Documents.Localization;

namespace Telbezo.Module.Forms.Wpf.Controls;

public class FormLocalizationControl : FormControlBase
{
    /// <summary>
    /// Bindings default to two-way, so edits flow back to the source, and every change runs the
    /// callback that refreshes IsEmpty.
    /// </summary>
    public static readonly DependencyProperty LocalizationProperty =
        DependencyProperty.Register(
            nameof(Localization),
            typeof(Localization),
            typeof(FormLocalizationControl),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnLocalizationChanged));

    static FormLocalizationControl()
    {
        // Makes WPF use the default style keyed to this type instead of the base control's.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(FormLocalizationControl), new FrameworkPropertyMetadata(typeof(FormLocalizationControl)));
    }

    public Localization Localization
    {
        get => (Localization)GetValue(LocalizationProperty);
        set => SetValue(LocalizationProperty, value);
    }

    private static void OnLocalizationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var control = d as FormLocalizationControl;
        if (control != null)
        {
            // A null Localization and a null or empty Name all yield true.
            control.IsEmpty = string.IsNullOrEmpty(control.Localization?.Name);
        }
    }
}
