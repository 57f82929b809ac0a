/*
 * Text entry for a timing definition string. TimingInputText holds what the user types and is
 * checked by TimingDefinition.IsValid as a validate callback. Timing, bound two-way, is updated
 * only when keyboard focus leaves, with TimingDefinition.TryCoerce normalising the text. Outside
 * changes to Timing are copied back into the input text, and _meChangesTiming stops that copy when
 * the control itself writes Timing.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telbezo.Common.Interval;

namespace Telbezo.Module.Care
{
    public class TimingEditControl : Control
    {
        public static readonly DependencyProperty TimingProperty = DependencyProperty.Register(
            nameof(Timing),
            typeof(string),
            typeof(TimingEditControl),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnTimingChanged
                )
            );

        /// <summary>
        /// The validate callback makes WPF reject, with an ArgumentException, any non-empty text
        /// that TimingDefinition.IsValid refuses. Null and empty text are accepted.
        /// </summary>
        public static readonly DependencyProperty TimingInputTextProperty = DependencyProperty.Register(
            nameof(TimingInputText),
            typeof(string),
            typeof(TimingEditControl),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
                ),
            IsValid
            );

        private bool _meChangesTiming;

        static TimingEditControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TimingEditControl), new FrameworkPropertyMetadata(typeof(TimingEditControl)));
        }

        public string Timing
        {
            get { return (string)GetValue(TimingProperty); }
            set { SetValue(TimingProperty, value); }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TimingInputText
        {
            get { return (string)GetValue(TimingInputTextProperty); }
            set { SetValue(TimingInputTextProperty, value); }
        }

        /// <summary>
        /// Seeds the input text from the initial Timing before the base raises Initialized.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            TimingInputText = Timing;
            base.OnInitialized(e);
        }

        /// <summary>
        /// Timing is committed only when focus leaves. The guard keeps OnTimingChanged from
        /// overwriting the typed text with the coerced one.
        /// </summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            _meChangesTiming = true;
            Timing = CoerceTiming(TimingInputText);
            _meChangesTiming = false;

            base.OnLostKeyboardFocus(e);
        }

        private static bool IsValid(object o)
        {
            var isValid = true;

            if (o != null)
            {
                var text = o.ToString();

                if (!string.IsNullOrEmpty(text))
                {
                    isValid = TimingDefinition.IsValid(text);
                }
            }

            return isValid;
        }

        /// <summary>
        /// Null or empty text passes through unchanged, and so does text that TryCoerce cannot
        /// handle.
        /// </summary>
        private static string CoerceTiming(string value)
        {
            var coercedValue = value;

            if (!string.IsNullOrEmpty(coercedValue))
            {
                if (TimingDefinition.TryCoerce(coercedValue, out var newValue))
                {
                    coercedValue = newValue;
                }
            }

            return coercedValue;
        }

        private static void OnTimingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as TimingEditControl;
            c?.OnTimingChanged();
        }

        /// <summary>
        /// Only changes from outside, such as a binding, reach the input text.
        /// </summary>
        private void OnTimingChanged()
        {
            if (!_meChangesTiming)
                TimingInputText = Timing;
        }
    }
}
