/*
 * Holds a nullable integer Span in sync with the inherited string Value, with helpers that step it
 * by five. Value changes are parsed into Span, and Span changes are written back as text once the
 * element is initialized, so a null Span becomes a null Value.
 */
using System.Windows;

namespace Telbezo.Module.Care
{
    public class DCSpan : DCBase
    {
        public DCSpan()
        {
            IsTabStop = false;
        }

        #region Public dependency properties

        public static readonly DependencyProperty SpanProperty = DependencyProperty.Register(
            nameof(Span),
            typeof(int?),
            typeof(DCSpan),
            new PropertyMetadata(null, OnSpanChanged));

        #endregion Public dependency properties
        #region Properties

        public int? Span
        {
            get => (int?)GetValue(SpanProperty);
            set => SetValue(SpanProperty, value);
        }

        public object? FeedbackControl { get; set; }

        #endregion Properties

        #region Public methods

        public void IncSpan()
        {
            // A null Span counts as 0, so the first increment gives 5.
            Span = (Span ?? 0) + 5;
        }

        public void DecSpan()
        {
            // Clamped at zero: from null or 3 the result is 0, from 12 it is 7.
            Span = Math.Max((Span ?? 0) - 5, 0);
        }

        #endregion Public methods

        static DCSpan() => DefaultStyleKeyProperty.OverrideMetadata(
            typeof(DCSpan),
            new FrameworkPropertyMetadata(typeof(DCSpan)));

        protected override void AfterValueChanged()
        {
            // Empty or unparsable text resets Span to null instead of keeping the old number.
            if (!string.IsNullOrEmpty(Value) && int.TryParse(Value, out var i))
            {
                Span = i;
            }
            else
            {
                Span = null;
            }
        }

        private static void OnSpanChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var s = (DCSpan)d;

            if (s.IsInitialized)
            {
                s.Value = s.Span?.ToString() ?? null;
            }
        }
    }
}
