/*
 * Date form field: it stores a nullable, journaled DateTime and marks itself empty exactly when no
 * date is set.
 */
using System;
using System.Windows;

namespace Telbezo.Module.Forms.Wpf.Controls
{
    public class FormDateControl : FormControlBase
    {
        static FormDateControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(FormDateControl),
                new FrameworkPropertyMetadata(typeof(FormDateControl)));
        }

        /// <summary>
        /// Defaults to null, which matches the base IsEmpty default of true before the first change
        /// callback runs.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                "Value",
                typeof(DateTime?),
                typeof(FormDateControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Journal,
                    OnValueChanged));

        public DateTime? Value
        {
            get => (DateTime?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as FormDateControl;
            if (control != null)
            {
                // Setting any date makes IsEmpty false, and clearing it back to null makes it
                // true.
                control.IsEmpty = !control.Value.HasValue;
            }
        }
    }
}
