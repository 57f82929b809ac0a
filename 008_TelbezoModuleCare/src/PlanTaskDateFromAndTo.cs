/*
 * Mirrors a plan task's From and To dates in a WPF control and decides whether the from/to section
 * is shown and whether the user may toggle it. Assigning PlanTask rebinds From and To two-way, and
 * the private IntervalType one-way through a converter, to the new task object. Every change to
 * PlanTask, From, To, IsFromToVisible or the interval type reruns EvalCanToggleFromToVisible. From
 * and To changes also force IsFromToVisible to follow whether either date is set.
 * ToggleFromToVisible flips visibility and then blocks further toggling until the next
 * re-evaluation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telbezo.Common.Interval;
using Telbezo.Data;

namespace Telbezo.Module.Care
{
	public class PlanTaskDateFromAndTo : Control
	{
		/// <summary>
		/// Read-only outside the class: only the private setter can write it through the key. Its
		/// change callback re-evaluates CanToggleFromToVisible.
		/// </summary>
		private static readonly DependencyPropertyKey IsFromToVisiblePropertyKey = DependencyProperty.RegisterReadOnly(
			nameof(IsFromToVisible),
			typeof(bool),
			typeof(PlanTaskDateFromAndTo),
			new PropertyMetadata(false, OnIsFromToVisible));

		public static readonly DependencyProperty IsFromToVisibleProperty = IsFromToVisiblePropertyKey.DependencyProperty;

		/// <summary>
		/// Starts true, but is overwritten by EvalCanToggleFromToVisible as soon as any watched
		/// property changes.
		/// </summary>
		private static readonly DependencyPropertyKey CanToggleFromToVisiblePropertyKey = DependencyProperty.RegisterReadOnly(
			nameof(CanToggleFromToVisible),
			typeof(bool),
			typeof(PlanTaskDateFromAndTo),
			new PropertyMetadata(true));

		public static readonly DependencyProperty CanToggleFromToVisibleProperty = CanToggleFromToVisiblePropertyKey.DependencyProperty;

		/// <summary>
		/// Written only by the one-way binding to the task's Interval, so a change of interval on
		/// the task re-evaluates the toggle rule.
		/// </summary>
		private static readonly DependencyProperty IntervalTypeProperty = DependencyProperty.Register(
			nameof(IntervalType),
			typeof(IntervalType),
			typeof(PlanTaskDateFromAndTo),
			new PropertyMetadata(IntervalType.None, OnIntervalTypeChanged));

		public static readonly DependencyProperty ToProperty = DependencyProperty.Register(
			nameof(To),
			typeof(LocalDate),
			typeof(PlanTaskDateFromAndTo),
			new PropertyMetadata(null, OnToChanged));

		public static readonly DependencyProperty FromProperty = DependencyProperty.Register(
			nameof(From),
			typeof(LocalDate),
			typeof(PlanTaskDateFromAndTo),
			new PropertyMetadata(null, OnFromChanged));

		public static readonly DependencyProperty PlanTaskProperty = DependencyProperty.Register(
			nameof(PlanTask),
			typeof(object),
			typeof(PlanTaskDateFromAndTo),
			new PropertyMetadata(null, OnPlanTaskChanged));

		static PlanTaskDateFromAndTo()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
				typeof(PlanTaskDateFromAndTo),
				new FrameworkPropertyMetadata(typeof(PlanTaskDateFromAndTo)));
		}

		/// <summary>
		/// Setting IsFromToVisible runs OnIsFromToVisible, which re-evaluates the toggle flag; the
		/// false written afterwards overrides that result, so a second call does nothing until
		/// another property change re-enables toggling.
		/// </summary>
		public void ToggleFromToVisible()
		{
			if (CanToggleFromToVisible)
			{
				IsFromToVisible = !IsFromToVisible;
				CanToggleFromToVisible = false;
			};
		}

		public object PlanTask
		{
			get => GetValue(PlanTaskProperty);
			set => SetValue(PlanTaskProperty, value);
		}

		public LocalDate From
		{
			get => (LocalDate)GetValue(FromProperty);
			set => SetValue(FromProperty, value);
		}

		public LocalDate To
		{
			get => (LocalDate)GetValue(ToProperty);
			set => SetValue(ToProperty, value);
		}

		public bool IsFromToVisible
		{
			get => (bool)GetValue(IsFromToVisibleProperty);
			private set => SetValue(IsFromToVisiblePropertyKey, value);
		}

		public bool CanToggleFromToVisible
		{
			get => (bool)GetValue(CanToggleFromToVisibleProperty);
			private set => SetValue(CanToggleFromToVisiblePropertyKey, value);
		}

		public IntervalType IntervalType => (IntervalType)GetValue(IntervalTypeProperty);

		/// <summary>
		/// Old bindings are cleared first so the control stops writing dates into the previous
		/// task. Clearing also returns the properties to their defaults, which is what they keep
		/// when the new task is null.
		/// </summary>
		private static void OnPlanTaskChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			if (d is PlanTaskDateFromAndTo instance)
			{
				if (args.OldValue is not null)
				{
					BindingOperations.ClearBinding(d, PlanTaskDateFromAndTo.FromProperty);
					BindingOperations.ClearBinding(d, PlanTaskDateFromAndTo.ToProperty);
					BindingOperations.ClearBinding(d, PlanTaskDateFromAndTo.IntervalTypeProperty);
				}

				if (args.NewValue is not null)
				{
					// The paths "From", "To" and "Interval" are looked up on whatever object
					// PlanTask holds, since the property is typed as object.
					var fromBinding = new Binding("From")
					{
						Mode = BindingMode.TwoWay,
						Source = args.NewValue,
					};
					_ = BindingOperations.SetBinding(d, PlanTaskDateFromAndTo.FromProperty, fromBinding);
					var toBinding = new Binding("To")
					{
						Mode = BindingMode.TwoWay,
						Source = args.NewValue
					};
					_ = BindingOperations.SetBinding(d, PlanTaskDateFromAndTo.ToProperty, toBinding);
					var intervalBinding = new Binding("Interval")
					{
						Mode = BindingMode.OneWay,
						Source = args.NewValue,
						Converter = new IntervalToIntervalTypeConverter(),
					};
					_ = BindingOperations.SetBinding(d, PlanTaskDateFromAndTo.IntervalTypeProperty, intervalBinding);
				}

				instance.EvalCanToggleFromToVisible();
			}
		}

		private static void OnFromChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			if (d is PlanTaskDateFromAndTo instance)
			{
				// Visibility follows the data: for example, From set and To null gives true, and
				// both null gives false.
				instance.IsFromToVisible = instance.From != null || instance.To != null;
				instance.EvalCanToggleFromToVisible();
			}
		}

		private static void OnToChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			if (d is PlanTaskDateFromAndTo instance)
			{
				instance.IsFromToVisible = instance.From != null || instance.To != null;
				instance.EvalCanToggleFromToVisible();
			}
		}

		private static void OnIsFromToVisible(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			if (d is PlanTaskDateFromAndTo instance)
			{
				instance.EvalCanToggleFromToVisible();
			}
		}

		private static void OnIntervalTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			if (d is PlanTaskDateFromAndTo instance)
			{
				instance.EvalCanToggleFromToVisible();
			}
		}

		private void EvalCanToggleFromToVisible()
		{
			// Toggling needs a task, an interval other than OneDays, and either a hidden section
			// or a visible one with both dates empty. For example, a visible section with From set
			// gives false, so a section holding a date cannot be hidden.
			CanToggleFromToVisible = PlanTask != null && IntervalType != IntervalType.OneDays && (!IsFromToVisible || (From == null && To == null));
		}
	}
}
