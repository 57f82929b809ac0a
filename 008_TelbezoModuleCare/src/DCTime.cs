/*
 * Binds a nullable DateTime Time to the inherited string Value, which keeps only hours and
 * minutes. Time changes write Value once the element is initialized; Value changes are parsed
 * back, and empty or unparsable text gives null.
 */
using System.Windows;

namespace Telbezo.Module.Care
{
    public class DCTime : DCBase
    {
        #region Public dependency properties

        public static readonly DependencyProperty TimeProperty = DependencyProperty.Register(
            nameof(Time),
            typeof(DateTime?),
            typeof(DCTime),
            new PropertyMetadata(
                null,
                OnTimeChanged,
                CoerceTime));

        #endregion Public dependency properties

        #region Properties

        public DateTime? Time
        {
            get => (DateTime?)GetValue(TimeProperty);
            set => SetValue(TimeProperty, value);
        }

        #endregion Properties

        static DCTime() =>
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(DCTime),
                new FrameworkPropertyMetadata(typeof(DCTime)));

        private static void OnTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var s = (DCTime)d;

            if (s.IsInitialized)
            {
                // The escaped colon is a literal, so 14:05 on any day becomes "14:05" and the date
                // is dropped; a null Time gives null.
                s.Value = s.Time?.ToString("HH\\:mm");
            }
        }

        private static object? CoerceTime(DependencyObject d, object? baseValue)
        {
            if (baseValue is TimeSpan && ((TimeSpan)baseValue).TotalMinutes == 0)
            {
                return null;
            }

            return baseValue;
        }

        protected override void AfterValueChanged()
        {
            // Parsing "14:05" yields the current date at that time, since DateTime.TryParse
            // supplies today's date when the text has none.
            Time = string.IsNullOrEmpty(Value) || !DateTime.TryParse(Value, out var dt) ? null : dt;
        }
    }
}
