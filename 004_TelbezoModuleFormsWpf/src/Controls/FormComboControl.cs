/*
 * Selection form field: it stores the items source, the display and value paths and the selected
 * value as dependency properties, and it works out IsEmpty again each time the selected value
 * changes. A string counts as empty when it is blank, an enum when its numeric value is zero, and
 * null always counts as empty; any other value counts as filled.
 */
using System;
using System.Collections;
using System.Windows;

namespace Telbezo.Module.Forms.Wpf.Controls
{
    public class FormComboControl : FormControlBase
    {
        /// <summary>
        /// Like DisplayMemberPath, ItemsSource and IsReadOnly, this has no change callback, and the
        /// class itself never reads it.
        /// </summary>
        public static readonly DependencyProperty SelectedValuePathProperty =
            DependencyProperty.Register(
                "SelectedValuePath",
                typeof(string),
                typeof(FormComboControl),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty DisplayMemberPathProperty =
            DependencyProperty.Register(
                "DisplayMemberPath",
                typeof(string),
                typeof(FormComboControl),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(
                "ItemsSource",
                typeof(IEnumerable),
                typeof(FormComboControl),
                new PropertyMetadata(null));

        /// <summary>
        /// Journaled, and its callback keeps IsEmpty in step. Until the first change, IsEmpty keeps
        /// the base default of true, which matches the null default here.
        /// </summary>
        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register(
                "SelectedValue",
                typeof(object),
                typeof(FormComboControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Journal, OnSelectedValueChanged));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(
                "IsReadOnly",
                typeof(bool),
                typeof(FormComboControl),
                new PropertyMetadata(false));

        static FormComboControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(FormComboControl),
                new FrameworkPropertyMetadata(typeof(FormComboControl)));
        }

        public object SelectedValue
        {
            get => GetValue(SelectedValueProperty);
            set => SetValue(SelectedValueProperty, value);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public string DisplayMemberPath
        {
            get => (string)GetValue(DisplayMemberPathProperty);
            set => SetValue(DisplayMemberPathProperty, value);
        }

        public string SelectedValuePath
        {
            get => (string)GetValue(SelectedValuePathProperty);
            set => SetValue(SelectedValuePathProperty, value);
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        private static void OnSelectedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as FormComboControl;
            if (control == null)
            {
                return;
            }

            // special Logic for JsonNullEnums
            var s = control.SelectedValue as string;
            // A non-blank string marks the field as filled; for example, "abc" gives IsEmpty
            // false.
            if (s != null && !string.IsNullOrEmpty(s))
            {
                control.IsEmpty = false;
            }
            else
            {
                var v = control.SelectedValue as Enum;
                // Trace: "" gives true through s != null; an enum whose value converts to 0 gives
                // true; null gives true. An enum with value 3, or a boxed number, gives false,
                // because neither the string test nor the null test applies.
                control.IsEmpty = s != null || (v != null && Convert.ToInt32(v) == 0) || control.SelectedValue == null;
            }
        }
    }
}
