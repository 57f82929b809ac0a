/*
 * Provides an hour-grid time picker that keeps a nullable TimeSpan Time and a double Value, in
 * hours, in step; both bind two-way by default. Values are rounded to Accuracy minutes, both in
 * the conversion and in the coercion of Value. The shared _meChangesTimeValue flag stops each
 * side's update from echoing back into the other. Times lists whole hours from StartHour across
 * SpanHours for the template. SetTime turns a click on an hour label into a time, and SetMinute
 * replaces the minute part.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Telbezo.Module.Care
{
    public class TimeControl : Control
    {
        public static readonly DependencyProperty TimeProperty = DependencyProperty.Register(
            nameof(Time),
            typeof(TimeSpan?),
            typeof(TimeControl),
            new FrameworkPropertyMetadata(
                default(TimeSpan?),
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnTimeChanged));

        /// <summary>
        /// Coerced by CoerceValue to a multiple of Accuracy/60 hours before the change callback
        /// runs.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value),
            typeof(double),
            typeof(TimeControl),
            new FrameworkPropertyMetadata(
                default(double),
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnValueChanged,
                CoerceValue));

        /// <summary>
        /// With the defaults of 6 and 12, Times holds the twelve hours 6:00 to 17:00.
        /// </summary>
        public static readonly DependencyProperty StartHourProperty = DependencyProperty.Register(
            nameof(StartHour),
            typeof(double),
            typeof(TimeControl),
            new FrameworkPropertyMetadata(
                6.0,
                OnStartOrSpanHoursChanged));

        public static readonly DependencyProperty SpanHoursProperty = DependencyProperty.Register(
            nameof(SpanHours),
            typeof(double),
            typeof(TimeControl),
            new FrameworkPropertyMetadata(
                12.0,
                OnStartOrSpanHoursChanged));

        public static readonly DependencyProperty TimesProperty = DependencyProperty.Register(
            nameof(Times),
            typeof(TimeSpan[]),
            typeof(TimeControl),
            new PropertyMetadata(Array.Empty<TimeSpan>()));

		/// <summary>
		/// A plain property, in minutes: changing it does not re-coerce a Value that is already
		/// set.
		/// </summary>
		public int Accuracy { get; set; } = 15;

		/// <summary>
		/// Value starts at 0, so OnValueChanged sets Time to TimeSpan.Zero rather than leaving it
		/// null.
		/// </summary>
		public TimeControl()
        {
            OnStartOrSpanHoursChanged();
            OnValueChanged();
        }

        static TimeControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TimeControl), new FrameworkPropertyMetadata(typeof(TimeControl)));
        }

        public double SpanHours
        {
            get => (double)GetValue(SpanHoursProperty);
            set => SetValue(SpanHoursProperty, value);
        }

        public double StartHour
        {
            get => (double)GetValue(StartHourProperty);
            set => SetValue(StartHourProperty, value);
        }

        public TimeSpan? Time
        {
            get => (TimeSpan?)GetValue(TimeProperty);
            set => SetValue(TimeProperty, value);
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public TimeSpan[] Times
        {
            get => (TimeSpan[])GetValue(TimesProperty);
            set => SetValue(TimesProperty, value);
        }

        /// <summary>
        /// Keeps only the Hours component and adds the given minutes, so 9:45 with minute 10
        /// becomes 9:10, and minute 70 rolls over to 10:10.
        /// </summary>
        public void SetMinute(int minute)
        {
            if (Time.HasValue)
            {
                var newTimeSpan = TimeSpan.FromMinutes((Time.Value.Hours * 60) + minute);
                Time = newTimeSpan;
            }
        }

        /// <summary>
        /// Expects the click source to be a TextBlock whose text is an integer hour.
        /// </summary>
        public void SetTime(MouseButtonEventArgs args)
        {
            var textBlock = args.Source as TextBlock;
            var position = args.GetPosition(textBlock);

            var delta = position.X;
            // Pulls the offset left by up to an eighth of the width, most at the left edge. With a
            // width of 80 and x of 40, the offset becomes 40 - 10*40/80 = 35.
            delta -= textBlock.ActualWidth / 8 * (textBlock.ActualWidth - delta) / textBlock.ActualWidth;

            // Continuing the example, 35/80*60 = 26.25 minutes, and 26.25/15 rounds to 2, giving
            // 30 minutes. A click at the right edge gives 60 minutes, which is the next hour.
            double X = Math.Round(delta / textBlock.ActualWidth * 60 / Accuracy) * Accuracy;
            var hour = int.Parse(textBlock.Text);

            Time = TimeSpan.FromHours(hour).Add(TimeSpan.FromMinutes(X));
        }

        private void OnStartOrSpanHoursChanged()
        {
            var start = (int)Math.Floor(StartHour);
            // Enumerable.Range takes a count, not an end hour. StartHour 6.5 with SpanHours 12
            // gives start 6 and count ceil(0.5+12) = 13, so the list runs from 6:00 to 18:00.
            var end = (int)Math.Ceiling(StartHour - start + SpanHours);
            Times = Enumerable.Range(start, end).Select(x => TimeSpan.FromHours(x)).ToArray();
        }

		/// <summary>
		/// Set while one of Time or Value is being derived from the other, so the resulting change
		/// callback does not convert back.
		/// </summary>
		private bool _meChangesTimeValue;

        private void OnValueChanged()
        {
            if (!_meChangesTimeValue)
            {
                _meChangesTimeValue = true;
                // A Value of 0 or less gives TimeSpan.Zero. Otherwise, 1.5 hours becomes 90
                // minutes, or 1:30.
                Time = Value > 0 ? TimeSpan.FromMinutes(Math.Round(Value * 60 / Accuracy) * Accuracy) : TimeSpan.Zero;
                _meChangesTimeValue = false;
            }
        }

        private void OnTimeChanged()
        {
            if (!_meChangesTimeValue)
            {
                _meChangesTimeValue = true;
                // Only the Hours and Minutes components are used, so 9:30 gives 9.5. Null or zero
                // gives 0, and the result is then coerced.
                Value = Time.HasValue && Time.Value != TimeSpan.Zero ? ((Time.Value.Hours * 60) + Time.Value.Minutes) / 60.0 : 0;
                _meChangesTimeValue = false;
            }
        }

        private static void OnStartOrSpanHoursChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            if (d is TimeControl control)
            {
                control.OnStartOrSpanHoursChanged();
            }
        }

        private static void OnTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            if (d is TimeControl control)
            {
                control.OnTimeChanged();
            }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            if (d is TimeControl control)
            {
                control.OnValueChanged();
            }
        }

        private static object? CoerceValue(DependencyObject d, object? value)
        {
            if (value is double dobVal)
            {
                if (d is TimeControl control)
                {
                    // Steps per hour: an Accuracy of 15 gives 4, so 2.3 becomes Math.Round(9.2)/4
                    // = 2.25. Math.Round rounds midpoints to even.
                    double min = 60.0 / control.Accuracy;
                    return Math.Round(dobVal * min) / min;
                }
            }
            return value;
        }
    }
}
