/*
 * Boolean form field: it keeps a journaled Value that defaults to false, and it is never reported
 * as empty, because a checkbox always holds either true or false.
 */
using System.Windows;

namespace Telbezo.Module.Forms.Wpf.Controls
{
    public class FormCheckBoxControl : FormControlBase
    {
        static FormCheckBoxControl()
        {
            // Makes WPF use the default style keyed by this type instead of the one for the base
            // class.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(FormCheckBoxControl),
                new FrameworkPropertyMetadata(typeof(FormCheckBoxControl)));
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                "Value",
                typeof(bool),
                typeof(FormCheckBoxControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Journal));

        public FormCheckBoxControl()
        {
            IsEmpty = false;
        }

        public bool Value
        {
            get => (bool)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
    }
}
