/*
 * Splits the inherited Value into two semicolon-separated parts and joins them back. Value changes
 * fill Value1 and Value2, and changing either part rebuilds Value as "part1;part2" once the
 * element is initialized.
 */
using System.Windows;

namespace Telbezo.Module.Care
{
    public class DCValue1Value2 : DCBase
    {
        #region Public dependency properties

        public static readonly DependencyProperty Value1Property = DependencyProperty.Register(
            nameof(Value1),
            typeof(string),
            typeof(DCValue1Value2),
            new PropertyMetadata(null, Value1Changed));

        public static readonly DependencyProperty Value2Property = DependencyProperty.Register(
            nameof(Value2),
            typeof(string),
            typeof(DCValue1Value2),
            new PropertyMetadata(null, Value2Changed));

        #endregion Public dependency properties

        #region Properties

        public string? Value1
        {
            get => (string?)GetValue(Value1Property);
            set => SetValue(Value1Property, value);
        }

        public string? Value2
        {
            get => (string?)GetValue(Value2Property);
            set => SetValue(Value2Property, value);
        }

        #endregion Properties

        protected override void AfterValueChanged()
        {
            // Empty text or text without a semicolon clears both parts: "120;80" gives "120" and
            // "80", "120" gives null and null, and "1;2;3" keeps only "1" and "2".
            if (!string.IsNullOrEmpty(Value) && Value.IndexOf(';') >= 0)
            {
                var split = Value.Split(';');
                Value1 = split[0];
                // Value1 is set first, so its change handler can rebuild Value from the new Value1
                // and the old Value2 before this line runs.
                Value2 = split[1];
            }
            else
            {
                Value1 = null;
                Value2 = null;
            }
        }

        private static void Value1Changed(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var s = (DCValue1Value2)d;

            s.SetValue();
        }

        private static void Value2Changed(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var s = (DCValue1Value2)d;

            s.SetValue();
        }

        private void SetValue()
        {
            if (IsInitialized)
            {
                // Null parts are written as empty strings, so clearing both parts gives ";" rather
                // than empty text.
                Value = string.Format("{0};{1}", Value1 ?? string.Empty, Value2 ?? string.Empty);
            }
        }
    }
}
