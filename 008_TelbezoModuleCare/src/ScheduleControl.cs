/*
 * Exposes a signing schedule's cause, sign code and deleted flag as read-only dependency
 * properties for the control's template. Each Schedule assignment recomputes all three in
 * SetProperties. A null schedule or a schedule without a TaskToken resets them to NoCause, None
 * and false.
 */
using System.Windows;
using System.Windows.Controls;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Module.Care
{
	public class ScheduleControl : Control
	{
		public static readonly DependencyProperty ScheduleProperty = DependencyProperty.Register(nameof(Schedule),
			typeof(SigningSchedule),
			typeof(ScheduleControl),
			new PropertyMetadata(null, OnScheduleChanged));

		private static readonly DependencyPropertyKey SignCodePropertyKey = DependencyProperty.RegisterReadOnly(
			nameof(SignCode),
			typeof(SignCode),
			typeof(ScheduleControl),
			new PropertyMetadata(SignCode.None));

		public static DependencyProperty SignCodeProperty = SignCodePropertyKey.DependencyProperty;

		private static readonly DependencyPropertyKey CausePropertyKey = DependencyProperty.RegisterReadOnly(
			nameof(Cause),
			typeof(Cause),
			typeof(ScheduleControl),
			new PropertyMetadata(Cause.NoCause));

		public static DependencyProperty CauseProperty = CausePropertyKey.DependencyProperty;

		private static readonly DependencyPropertyKey DeletedPropertyKey = DependencyProperty.RegisterReadOnly(
			nameof(Deleted),
			typeof(bool),
			typeof(ScheduleControl),
			new PropertyMetadata(false));

		public static readonly DependencyProperty DeletedProperty = DeletedPropertyKey.DependencyProperty;

		static ScheduleControl()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
				typeof(ScheduleControl),
				new FrameworkPropertyMetadata(typeof(ScheduleControl)));
		}

		public ScheduleControl()
		{
			// Keeps keyboard focus from stopping on this display-only control.
			IsTabStop = false;
		}

		public SigningSchedule Schedule
		{
			get => (SigningSchedule)GetValue(ScheduleProperty);
			set => SetValue(ScheduleProperty, value);
		}

		public SignCode SignCode
		{
			get => (SignCode)GetValue(SignCodeProperty);
			private set => SetValue(SignCodePropertyKey, value);
		}

		public Cause Cause
		{
			get => (Cause)GetValue(CauseProperty);
			private set => SetValue(CausePropertyKey, value);
		}

		public bool Deleted
		{
			get => (bool)GetValue(DeletedProperty);
			private set => SetValue(DeletedPropertyKey, value);
		}

		/// <summary>
		/// Runs on every new Schedule value, including null, so the derived properties never keep
		/// values from an earlier schedule.
		/// </summary>
		private static void OnScheduleChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			((ScheduleControl)d).SetProperties();
		}

		private void SetProperties()
		{
			var schedule = Schedule;
			Cause = schedule?.Cause ?? Cause.NoCause;
			// The sign code comes from the task token only when one exists; otherwise it falls
			// back to SignCode.None.
			SignCode = schedule?.TaskToken != null ? Schedule?.TaskToken.SignCode ?? SignCode.None : SignCode.None;
			// Deleted is true only when a token exists and reports itself deleted.
			Deleted = schedule?.TaskToken != null && (Schedule?.TaskToken.Deleted ?? false);
		}
	}
}
