/*
 * Shared base for the form field controls: it holds a label, a unit and a description, builds a
 * combined read-only LabelWithUnit text from them, and exposes a read-only IsEmpty flag that
 * subclasses set. Label and Unit share one change callback that rebuilds LabelWithUnit, so that
 * text follows whichever of the two properties changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.Controls
{
    public abstract class FormControlBase : Control
    {
        public static readonly DependencyProperty UnitProperty =
            DependencyProperty.Register(
                "Unit",
                typeof(string),
                typeof(FormControlBase),
                new PropertyMetadata(string.Empty, OnLabelOrUnitChanged));

        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(
                "Label",
                typeof(string),
                typeof(FormControlBase),
                new PropertyMetadata(string.Empty, OnLabelOrUnitChanged));

        /// <summary>
        /// No default is given, so Description starts as null, unlike Label and Unit, which start
        /// as empty strings.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(
                "Description",
                typeof(string),
                typeof(FormControlBase),
                new PropertyMetadata());

        /// <summary>
        /// Read-only to outside code: only SetLabelWithUnit writes it, through this private key. It
        /// starts empty, which is also the result for the default empty Label and Unit, because the
        /// callback only runs on a change.
        /// </summary>
        private static readonly DependencyPropertyKey LabelWithUnitPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "LabelWithUnit",
                typeof(string),
                typeof(FormControlBase),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty LabelWithUnitProperty =
            LabelWithUnitPropertyKey.DependencyProperty;

        /// <summary>
        /// Defaults to true, and the protected setter lets only subclasses change it.
        /// </summary>
        private static readonly DependencyPropertyKey IsEmptyPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "IsEmpty",
                typeof(bool),
                typeof(FormControlBase),
                new PropertyMetadata(true));

        public static readonly DependencyProperty IsEmptyProperty = IsEmptyPropertyKey.DependencyProperty;

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public string Unit
        {
            get => (string)GetValue(UnitProperty);
            set => SetValue(UnitProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public string LabelWithUnit
        {
            get => (string)GetValue(LabelWithUnitProperty);
            private set => SetValue(LabelWithUnitPropertyKey, value);
        }

        public bool IsEmpty
        {
            get => (bool)GetValue(IsEmptyProperty);
            protected set => SetValue(IsEmptyPropertyKey, value);
        }

        private void SetLabelWithUnit()
        {
            // Example: Label "Gewicht" with Unit "kg" gives "Gewicht (kg)". With Unit empty or
            // null it gives just "Gewicht", and a null Label becomes an empty string.
            if (string.IsNullOrEmpty(Unit))
            {
                LabelWithUnit = Label ?? string.Empty;
            }
            else
            {
                // A null Label here joins in as empty text, so Unit "kg" on its own yields "
                // (kg)".
                LabelWithUnit = Label + " (" + Unit + ")";
            }
        }

        private static void OnLabelOrUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var control = d as FormControlBase;
            control?.SetLabelWithUnit();
        }
    }
}
