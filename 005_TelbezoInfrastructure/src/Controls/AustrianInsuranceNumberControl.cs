/*
 * Edits a ten-character number as four separate parts (Number, Day, Month, Year) and keeps them in
 * step with a single two-way bindable InsuranceNumber string. Setting InsuranceNumber splits it
 * into the parts. Each part change re-runs validation through VNummerHelper.IsValid into IsValid
 * and, outside of that split, moves focus to the next empty box. When a part's box loses focus,
 * its value is normalised to two digits. When keyboard focus leaves the whole control, the parts
 * are joined, passed through VNummerHelper.Format and written back to InsuranceNumber.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telbezo.Common;

namespace Telbezo.Infrastructure.Controls
{
    public class AustrianInsuranceNumberControl : TextBox
    {
        /// <summary>
        /// Two-way by default, so a bound source receives the joined value that is written when
        /// focus leaves the control. Its change callback splits the value into the four parts.
        /// </summary>
        public static readonly DependencyProperty InsuranceNumberProperty = DependencyProperty.Register(
            "InsuranceNumber", typeof(string), typeof(AustrianInsuranceNumberControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnInsuranceNumberChanged));

        public static readonly DependencyProperty NumberProperty = DependencyProperty.Register(
            "Number", typeof(string), typeof(AustrianInsuranceNumberControl),
            new PropertyMetadata(null, OnNumberChanged));

        public static readonly DependencyProperty DayProperty = DependencyProperty.Register(
            "Day", typeof(string), typeof(AustrianInsuranceNumberControl),
            new PropertyMetadata(null, OnDayChanged));

        public static readonly DependencyProperty MonthProperty = DependencyProperty.Register(
            "Month", typeof(string), typeof(AustrianInsuranceNumberControl),
            new PropertyMetadata(null, OnMonthChanged));

        public static readonly DependencyProperty YearProperty = DependencyProperty.Register(
            "Year", typeof(string), typeof(AustrianInsuranceNumberControl),
            new PropertyMetadata(null, OnYearChanged));

        /// <summary>
        /// Defaults to true and is only written by CheckNumber, so it stays true until a part first
        /// changes.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register(
            "IsValid", typeof(bool), typeof(AustrianInsuranceNumberControl),
            new PropertyMetadata(true));

        private TextBox _txtDay;
        private TextBox _txtMonth;
        private TextBox _txtYear;
        /// <summary>
        /// Set while OnInsuranceNumberChanged assigns the parts, so the part callbacks skip their
        /// focus jumps. Validation still runs for each part.
        /// </summary>
        private bool _isSettingParts;

        static AustrianInsuranceNumberControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AustrianInsuranceNumberControl),
                new FrameworkPropertyMetadata(typeof(AustrianInsuranceNumberControl)));
        }

        /// <summary>
        /// Looks up the three part boxes by name in the template and hooks their focus loss so each
        /// entry is normalised. The template must contain TextBoxes named txtDay, txtMonth and
        /// txtYear. Focus leaving the control as a whole is hooked here as well.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _txtDay = Template.FindName("txtDay", this) as TextBox;
            _txtDay.LostKeyboardFocus += OnDayLostKeyboardFocus;

            _txtMonth = Template.FindName("txtMonth", this) as TextBox;
            _txtMonth.LostKeyboardFocus += OnMonthLostKeyboardFocus;

            _txtYear = Template.FindName("txtYear", this) as TextBox;
            _txtYear.LostKeyboardFocus += OnYearLostKeyboardFocus;

            this.IsKeyboardFocusWithinChanged += AustrianInsuranceNumberControl_IsKeyboardFocusWithinChanged;
        }

        public string InsuranceNumber
        {
            get { return (string)GetValue(InsuranceNumberProperty); }
            set { SetValue(InsuranceNumberProperty, value); }
        }

        public string Number
        {
            get { return (string)GetValue(NumberProperty); }
            set { SetValue(NumberProperty, value); }
        }

        public string Day
        {
            get { return (string)GetValue(DayProperty); }
            set { SetValue(DayProperty, value); }
        }

        public string Month
        {
            get { return (string)GetValue(MonthProperty); }
            set { SetValue(MonthProperty, value); }
        }

        public string Year
        {
            get { return (string)GetValue(YearProperty); }
            set { SetValue(YearProperty, value); }
        }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        private static void OnInsuranceNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            AustrianInsuranceNumberControl ctrl = d as AustrianInsuranceNumberControl;

            var insuranceNumber = ctrl.InsuranceNumber;
            if (!string.IsNullOrEmpty(insuranceNumber))
            {
                // Separators are stripped before the length test, so "1234-01.02.85" becomes
                // "1234010285" and splits into Number 1234, Day 01, Month 02 and Year 85.
                insuranceNumber = insuranceNumber.Replace("-", "").Replace(".", "");
                // Any other length after stripping leaves the parts as they were.
                if (insuranceNumber.Length == 10)
                {
                    ctrl._isSettingParts = true;
                    try
                    {
                        ctrl.Number = insuranceNumber.Substring(0, 4);
                        ctrl.Day = insuranceNumber.Substring(4, 2);
                        ctrl.Month = insuranceNumber.Substring(6, 2);
                        ctrl.Year = insuranceNumber.Substring(8, 2);
                    }
                    finally
                    {
                        ctrl._isSettingParts = false;
                    }
                }
            }
            else
            {
                // A null or empty number clears all four parts. With empty parts, none of the
                // focus conditions in the part callbacks can hold.
                ctrl.Number = string.Empty;
                ctrl.Day = string.Empty;
                ctrl.Month = string.Empty;
                ctrl.Year = string.Empty;
            }
        }

        private static void OnNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            AustrianInsuranceNumberControl ctrl = d as AustrianInsuranceNumberControl;
            ctrl.CheckNumber();

            // Moves on to the day box once four characters are present and the day is still empty.
            // _txtDay is null until the template has been applied.
            if (ctrl._txtDay != null && !ctrl._isSettingParts && ctrl.Number?.Length == 4 && string.IsNullOrEmpty(ctrl.Day))
                ctrl._txtDay.Focus();
        }

        /// <summary>
        /// Normalises a day on focus loss. Numbers 1 to 31 are padded to two digits ("7" becomes
        /// "07"), other numbers such as "0" or "32" become empty, and text that is not an integer
        /// is returned unchanged.
        /// </summary>
        private static string ValidDay(string baseValue)
        {
            if (int.TryParse(baseValue, out var value))
            {
                if (value < 1 || value > 31)
                {
                    return string.Empty;
                }

                return value.ToString("00");
            }

            return baseValue;
        }

        /// <summary>
        /// Same scheme as ValidDay, but numbers from 1 to 13 are kept, so "13" stays and "14" is
        /// cleared.
        /// </summary>
        private static string ValidMonth(string baseValue)
        {
            if (int.TryParse(baseValue, out var value))
            {
                if (value < 1 || value > 13)
                {
                    return string.Empty;
                }

                return value.ToString("00");
            }

            return baseValue;
        }

        /// <summary>
        /// Normalises a year to two digits, so "5" becomes "05". A number above 100 is cut to its
        /// last two digits, so "1985" becomes "85". Exactly 100 is not cut and is then cleared by
        /// the range test, as are negative numbers. Non-integer text is returned unchanged.
        /// </summary>
        private static string ValidYear(string baseValue)
        {
            if (int.TryParse(baseValue, out var value))
            {
                if (value > 100)
                {
                    value = int.Parse(baseValue.Substring(baseValue.Length - 2));
                }

                if (value < 0 || value > 99)
                {
                    return string.Empty;
                }

                return value.ToString("00");
            }

            return baseValue;
        }

        private static void OnDayChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            AustrianInsuranceNumberControl ctrl = d as AustrianInsuranceNumberControl;
            ctrl.CheckNumber();

            if (ctrl._txtMonth != null && !ctrl._isSettingParts)
            {
                if (ctrl.Day?.Length == 2 && string.IsNullOrEmpty(ctrl.Month))
                    ctrl._txtMonth.Focus();
            }
        }

        private static void OnMonthChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            AustrianInsuranceNumberControl ctrl = d as AustrianInsuranceNumberControl;
            ctrl.CheckNumber();

            if (ctrl._txtYear != null && !ctrl._isSettingParts)
            {
                if (ctrl.Month?.Length == 2 && string.IsNullOrEmpty(ctrl.Year))
                    ctrl._txtYear.Focus();
            }
        }

        private static void OnYearChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            AustrianInsuranceNumberControl ctrl = d as AustrianInsuranceNumberControl;
            ctrl.CheckNumber();
        }

        /// <summary>
        /// Joins the parts in the Number-Day.Month.Year layout and stores the VNummerHelper.IsValid
        /// result in IsValid. Runs after every part change, including each step of a split.
        /// </summary>
        private void CheckNumber()
        {
            bool isValid = true;
            string insuranceNumber = $"{Number}-{Day}.{Month}.{Year}";
            if (!string.IsNullOrEmpty(insuranceNumber))
            {
                isValid = false;

                if (VNummerHelper.IsValid(insuranceNumber))
                {
                    isValid = true;
                }
            }

            IsValid = isValid;
        }

        private void AustrianInsuranceNumberControl_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The parts are joined and written back only when focus leaves the control entirely,
            // not when it moves between the control's own boxes. If the value changes, this
            // re-enters OnInsuranceNumberChanged, which re-splits the formatted value.
            if (!IsKeyboardFocusWithin)
                InsuranceNumber = VNummerHelper.Format($"{Number}-{Day}.{Month}.{Year}");
        }

        /// <summary>
        /// Each part is rewritten through its Valid method when its own box loses focus. If the
        /// normalised value differs, that part's change callback and validation run again.
        /// </summary>
        private void OnDayLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Day = ValidDay(Day);
        }

        private void OnMonthLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Month = ValidMonth(Month);
        }

        private void OnYearLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Year = ValidYear(Year);
        }
    }
}
