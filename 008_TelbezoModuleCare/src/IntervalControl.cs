/*
 * A WPF control for picking a repetition interval from a dropdown of phrases, exposed both as an
 * Interval string and as a parsed IIntervalIncrementor. Picking a SelectedChoice writes Interval;
 * a new Interval is parsed through IntervalIncrementorHelper.Create into Incrementor, starting
 * from SystemClock's current date. A new Incrementor sets SelectedChoice to its description and is
 * watched through a weak PropertyChanged listener, so that edits made on it are written back into
 * Interval. The flags _meChangesInterval and _meChangesSelectedChoice break these update cycles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Telbezo.Common;
using Telbezo.Common.Interval;
using Telbezo.Common.UI;

namespace Telbezo.Module.Care
{
	public class IntervalControl: System.Windows.Controls.Control, IWeakEventListener
	{
		#region IWeakEventListener Members

		/// <summary>
		/// Only PropertyChanged events from the current Incrementor are handled. The flag stops
		/// OnIntervalChanged from replacing the incrementor that is being edited with a freshly
		/// parsed one.
		/// </summary>
		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			bool handled = false;

			if ( managerType == typeof(PropertyChangedEventManager) &&
			     sender == Incrementor )
			{
				this._meChangesInterval = true;
				Interval = Incrementor!.ToString();
				this._meChangesInterval = false;
				handled = true;
			}

			return handled;
		}

		#endregion

		/// <summary>
		/// Time source for relative date calculations.
		/// </summary>
		public ISystemClock SystemClock
		{
			get => (ISystemClock)GetValue(SystemClockProperty);
			set => SetValue(SystemClockProperty, value);
		}

		#region Interval DependencyProperty

		/// <summary>
		/// With an empty default, no incrementor exists until Interval is set.
		/// </summary>
		public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register(
			"Interval", typeof(string), typeof(IntervalControl),
			new UIPropertyMetadata(string.Empty, OnIntervalChanged));

		public string? Interval
		{
			get { return (string?)GetValue(IntervalProperty); }
			set { SetValue(IntervalProperty, value); }
		}

		#endregion

		#region Incrementor DependencyProperty

		static readonly DependencyPropertyKey IncrementorPropertyKey = DependencyProperty.RegisterReadOnly(
			"Incrementor", typeof(IIntervalIncrementor), typeof(IntervalControl),
			new UIPropertyMetadata(null, OnIncrementorChanged));

		public static readonly DependencyProperty IncrementorProperty = IncrementorPropertyKey.DependencyProperty;

		public IIntervalIncrementor? Incrementor
		{
			get { return (IIntervalIncrementor?)GetValue(IncrementorProperty); }
			private set { SetValue(IncrementorPropertyKey, value); }
		}

		/// <summary>
		/// The listener on the old incrementor is removed before one is added to the new one, so
		/// only the current incrementor writes back to Interval. The flag stops the description
		/// written to SelectedChoice from being fed back into Interval as a choice.
		/// </summary>
		static void OnIncrementorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var view = d as IntervalControl;
			if ( e.OldValue is INotifyPropertyChanged pc )
			{
				PropertyChangedEventManager.RemoveListener(pc, view!, string.Empty);
			}
			if ( e.NewValue is INotifyPropertyChanged pc2 )
			{
				PropertyChangedEventManager.AddListener(pc2, view!, string.Empty);
			}

			view!._meChangesSelectedChoice = true;

			if ( view.Incrementor == null )
			{
				view.SelectedChoice = null;
			}
			else
			{
				view.SelectedChoice = view.Incrementor.GetDescription(true);
			}

			view._meChangesSelectedChoice = false;
		}

		#endregion

		#region Choices DependencyProperty

		static readonly DependencyPropertyKey ChoicesPropertyKey = DependencyProperty.RegisterReadOnly(
			"Choices", typeof(IEnumerable<string>), typeof(IntervalControl), new PropertyMetadata(null));

		public static readonly DependencyProperty ChoicesProperty = ChoicesPropertyKey.DependencyProperty;

		public IEnumerable<string>? Choices
		{
			get { return (IEnumerable<string>?)GetValue(ChoicesProperty); }
			protected set { SetValue(ChoicesPropertyKey, value); }
		}

		#endregion

		#region SelectedChoice DependencyProperty

		public static readonly DependencyProperty SelectedChoiceProperty = DependencyProperty.Register(
			"SelectedChoice", typeof(string), typeof(IntervalControl),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
				OnSelectedChoiceChanged));

		public string? SelectedChoice
		{
			get { return (string?)GetValue(SelectedChoiceProperty); }
			set { SetValue(SelectedChoiceProperty, value); }
		}

		static void OnSelectedChoiceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((IntervalControl)d).OnSelectedChoiceChanged();
		}

		void OnSelectedChoiceChanged()
		{
			// Ignored while OnIncrementorChanged itself sets SelectedChoice.
			if ( !this._meChangesSelectedChoice )
			{
				// The blank choice, the last entry in GetChoices, clears Interval, and through
				// OnIntervalChanged that also clears Incrementor.
				if ( string.IsNullOrEmpty(SelectedChoice) )
				{
					Interval = null;
				}
				else
				{
					string? interval;

					// The date placeholder choice becomes a bare "am". Other choices have their
					// "alle x " placeholder replaced, so "alle x Tage" becomes "alle 3 Tage",
					// while a choice such as "täglich" passes through unchanged.
					if ( SelectedChoice == "am xx.xx.xxxx" )
					{
						interval = "am";
					}
					else
					{
						interval = SelectedChoice!.Replace("alle x ", "alle 3 ");
					}

					Interval = interval;
				}
			}
		}

		#endregion

		#region SystemClock DependencyProperty

		public static readonly DependencyProperty SystemClockProperty = DependencyProperty.Register(
			"SystemClock", typeof(ISystemClock), typeof(IntervalControl),
			new PropertyMetadata(new SystemClock()));

		#endregion

		#region State

		bool _meChangesInterval = false;
		bool _meChangesSelectedChoice = false;

		#endregion

		static IntervalControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(IntervalControl),
				new FrameworkPropertyMetadata(typeof(IntervalControl)));
		}

		/// <summary>
		/// Choices is filled only when the template is applied, so an override of GetChoices sees
		/// the property values present at that moment.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			Choices = GetChoices();
		}

		/// <summary>
		/// Get the choices to show in the dropdown. Derived classes may extend.
		/// </summary>
		protected virtual IEnumerable<string> GetChoices()
		{
			return new[]
			{
				"täglich",
				"alle x Tage",
				"wöchentlich",
				"alle x Wochen",
				"am xx.xx.xxxx",
				"bei Bedarf",
				"monatlich, jeden ersten XX",
				"monatlich, jeden zweiten XX",
				"monatlich, jeden dritten XX",
				"monatlich, jeden vierten XX",
				"monatlich, jeden letzten XX",
				""
			};
		}

		static void OnIntervalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((IntervalControl)d).OnIntervalChanged();
		}

		/// <summary>
		/// The incrementor is built for the range from SystemClock's current date to
		/// LocalDate.MaxDate. Overrides run after this base method, once Incrementor has already
		/// been replaced.
		/// </summary>
		protected virtual void OnIntervalChanged()
		{
			if ( !this._meChangesInterval )
			{
				IIntervalIncrementor? incrementor = null;
				if ( !string.IsNullOrEmpty(Interval) )
				{
					incrementor = IntervalIncrementorHelper.Create(Interval, SystemClock.LdNow(), Telbezo.Data.LocalDate.MaxDate);
				}
				Incrementor = incrementor;
			}
		}
	}
}
