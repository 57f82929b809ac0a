/*
 * Blood pressure collector that keeps one "systolic-diastolic" string in Value and exposes the two
 * numbers as nullable int properties. Parsing runs after every Value change, and editing either
 * number rebuilds the string.
 */
using System;
using System.Windows;

namespace Telbezo.Module.Care
{
    /// <summary>
    /// Order to use: Systolic-Diastolic
    /// </summary>
    public class DCBloodPressure : DCBase
    {
        /// <summary>
        /// Null means the part is missing or could not be parsed.
        /// </summary>
        public static readonly DependencyProperty SystolicProperty = DependencyProperty.Register(
            nameof(Systolic),
            typeof(int?),
            typeof(DCBloodPressure),
            new PropertyMetadata(null, SystolicChanged)
            );

        public static readonly DependencyProperty DiastolicProperty = DependencyProperty.Register(
            nameof(Diastolic),
            typeof(int?),
            typeof(DCBloodPressure),
            new PropertyMetadata(null, DiastolicChanged)
            );

        static DCBloodPressure()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DCBloodPressure), new FrameworkPropertyMetadata(typeof(DCBloodPressure)));
        }

        public int? Systolic
        {
            get { return (int?)GetValue(SystolicProperty); }
            set { SetValue(SystolicProperty, value); }
        }

        public int? Diastolic
        {
            get { return (int?)GetValue(DiastolicProperty); }
            set { SetValue(DiastolicProperty, value); }
        }

        /// <summary>
        /// For example, "120-80" gives 120 and 80, "120-" gives 120 and null, and "a-b" gives two
        /// nulls. Text without a hyphen clears both, and parts after a second hyphen are ignored.
        /// </summary>
        protected override void AfterValueChanged()
        {
            if (!string.IsNullOrEmpty(Value) && Value.IndexOf('-') >= 0)
            {
                var arr = Value.Split('-');

                Systolic = int.TryParse(arr[0], out var res) ? res : default(int?);
                Diastolic = int.TryParse(arr[1], out res) ? res : default(int?);
            }
            else
            {
                Systolic = null;
                Diastolic = null;
            }
        }

        /// <summary>
        /// A change to either number re-serialises both numbers into Value.
        /// </summary>
        private static void SystolicChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((DCBloodPressure)d).SetValue();
        }

        private static void DiastolicChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((DCBloodPressure)d).SetValue();
        }

        /// <summary>
        /// Skipped before framework initialization. Two nulls give an empty string, while Systolic
        /// 120 with Diastolic null gives "120-".
        /// </summary>
        private void SetValue()
        {
            if (IsInitialized)
            {
                // we build the string in case the user changed one or both
                Value = !Systolic.HasValue && !Diastolic.HasValue ? string.Empty : $"{Systolic}-{Diastolic}";
            }
        }
    }
}
