/*
 * Keeps a comma-separated dd.MM.yyyy string (Dates) in sync with an editable list of ValueElement
 * entries (Values). Setting Dates from outside rebuilds the list from the dates it contains and
 * adds one blank entry. Editing any entry rewrites Dates from the filled entries in sorted order,
 * drops blank entries except the last, and keeps a blank entry at the end. _meChangesDates stops
 * the control's own write to Dates from rebuilding the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Telbezo.Data;
using Telbezo.Infrastructure;
using System.Text.RegularExpressions;

namespace Telbezo.Module.Care
{
	public class DatesControl : Control
	{
		public string Dates
		{
			get { return (string)GetValue(DatesProperty); }
			set { SetValue(DatesProperty, value); }
		}

		public IEnumerable<ValueElement> Values
		{
			get { return (IEnumerable<ValueElement>)GetValue(ValuesProperty); }
			private set { SetValue(ValuesPropertyKey, value); }
		}

		static DatesControl()
		{
			ValuesPropertyKey = DependencyProperty.RegisterReadOnly(
				"Values", typeof(ObservableCollection<ValueElement>),
				typeof(DatesControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
			ValuesProperty = ValuesPropertyKey.DependencyProperty;
			DatesProperty = DependencyProperty.Register("Dates", typeof(string), typeof(DatesControl),
				new PropertyMetadata(null, OnDatesChanged));
			DefaultStyleKeyProperty.OverrideMetadata(typeof(DatesControl),
				new FrameworkPropertyMetadata(typeof(DatesControl)));

		}

		public DatesControl()
		{
			// The handler is attached before the first Add so that the initial blank entry is
			// already hooked for PropertyChanged.
			ObservableCollection<ValueElement> values = new ObservableCollection<ValueElement>();
			values.CollectionChanged += Values_CollectionChanged;
			values.Add(new ValueElement());
			Values = values;
		}

		static readonly DependencyPropertyKey ValuesPropertyKey;
		public static readonly DependencyProperty ValuesProperty;

		public static readonly DependencyProperty DatesProperty;

		bool _meChangesDates;

		static void OnDatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			((DatesControl)d).OnDatesChanged();
		}

		/// <summary>
		/// When the control itself wrote Dates, the list is already current and the rebuild is
		/// skipped.
		/// </summary>
		void OnDatesChanged()
		{
			if (!this._meChangesDates)
			{
				ObservableCollection<ValueElement> values = (ObservableCollection<ValueElement>)Values;
				values.RemoveAll(null);

				if (!string.IsNullOrEmpty(Dates))
				{
					// dd.MM.yyyy
					var regex = new Regex(@"\d\d\.\d\d\.\d\d\d\d");

					// Only substrings shaped like dd.MM.yyyy are taken, and the text between them,
					// such as ", ", is ignored. A match that is not a real date makes ParseExact
					// throw FormatException.
					foreach (Match? m in regex.Matches(Dates))
					{
						var element = new ValueElement
						{
							Value = new LocalDate(DateTime.ParseExact(m!.Value, "dd.MM.yyyy",
								CultureInfo.InvariantCulture))
						};
						values.Add(element);
					}
				}

				// The trailing blank entry gives the user an empty slot in which to type the next
				// date.
				values.Add(new ValueElement());
			}
		}

		/// <summary>
		/// Subscribes to each added entry's PropertyChanged and unsubscribes from each removed one.
		/// Any other change, such as Reset, Replace or Move, throws.
		/// </summary>
		void Values_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
			{
				foreach (ValueElement ve in e.NewItems!)
				{
					ve.PropertyChanged += Value_PropertyChanged;
				}
			}
			else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
			{
				foreach (ValueElement ve in e.OldItems!)
				{
					ve.PropertyChanged -= Value_PropertyChanged;
				}
			}
			else
			{
				throw new InvalidOperationException();
			}
		}

		void Value_PropertyChanged(object? sender, PropertyChangedEventArgs args)
		{
			// The Dates setter calls OnDatesChanged synchronously; without the flag, the list
			// would be rebuilt in the middle of this handler.
			this._meChangesDates = true;

			// Blank entries are skipped and the rest are sorted ascending. For example, entries
			// holding a later date, then an earlier date, then a blank produce "earlier, later".
			string newDates = string.Join(", ",
				      Values.Where(x => x.Value != null)
					      .OrderBy(x => x.Value)
					      .Select(x => $"{x.Value!.ToDateTime():dd.MM.yyyy}")
			      );

			Dates = newDates;
			this._meChangesDates = false;

			var values = (ObservableCollection<ValueElement>)Values;

			// The loop stops before the last element, so the trailing slot survives even when it
			// is blank. i advances only when nothing is removed, because RemoveAt shifts the next
			// element into position i.
			for (int i = 0; i < values.Count - 1; )
			{
				if (values[i].Value == null)
				{
					values.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}

			// Once the user fills the trailing slot, a new blank one is appended.
			if (values.Last().Value != null)
			{
				values.Add(new ValueElement());
			}
		}

		/// <summary>
		/// Value goes through SetProperty, which raises the PropertyChanged event that
		/// Value_PropertyChanged handles.
		/// </summary>
		public class ValueElement : NotifyPropertyChangedBase
		{
			LocalDate? _date;

			public LocalDate? Value
			{
				get { return this._date; }
				set { SetProperty(ref this._date, value, () => Value); }
			}
		}
	}
}
