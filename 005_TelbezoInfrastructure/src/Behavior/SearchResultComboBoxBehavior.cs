/*
 * Turns an editable ComboBox into a search box. The text typed before the caret goes to
 * SearchResultStrategy, and the results go into the ComboBox's item collection. Typing opens the
 * drop-down, and a DispatcherTimer throttles the queries so a search starts only after typing
 * pauses. Only one search runs at a time, and a query that changed while it ran is searched when
 * it ends. The inner TextBox is looked up in the visual tree on Loaded, and its handlers are
 * attached there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Xaml.Behaviors;

namespace Telbezo.Infrastructure.Behavior
{
	[ExcludeFromCodeCoverage]
	public class SearchResultComboBoxBehavior : Behavior<ComboBox>
	{
		public static readonly DependencyProperty IsSearchingProperty = DependencyProperty.Register("IsSearching", typeof(bool), typeof(SearchResultComboBoxBehavior), new FrameworkPropertyMetadata(false));

		public static readonly DependencyProperty SearchResultStrategyProperty = DependencyProperty.Register("SearchResultStrategy", typeof(Func<string, Task<IEnumerable<object>>>), typeof(SearchResultComboBoxBehavior), new FrameworkPropertyMetadata(null));

		readonly DispatcherTimer? _delayTimer;

		ICollection<object>? _itemsSource;

		string? _queryText;

		/// <summary>
		/// XAML uses this parameterless constructor, which gives the default 250 ms throttle.
		/// </summary>
		public SearchResultComboBoxBehavior() : this(null)
		{
		}

		/// <summary>
		/// A throttle of zero or less creates no timer, so every text change starts a search at
		/// once. The timer runs at Background priority on the behavior's dispatcher.
		/// </summary>
		public SearchResultComboBoxBehavior(int? throttleTime)
		{
			if(!throttleTime.HasValue)
				throttleTime = 250;

			if(throttleTime > 0) {
				_delayTimer = new DispatcherTimer(DispatcherPriority.Background, Dispatcher) { Interval = new TimeSpan(0, 0, 0, 0, throttleTime.Value) };
				_delayTimer.Tick += OnDelayTimerTick;
			}
		}

		public bool AutoSelectSingleEntry { get; set; }

		public bool IsSearching
		{
			get => (bool) GetValue(IsSearchingProperty);
			set => SetValue(IsSearchingProperty, value);
		}

		public Func<string, Task<IEnumerable<object>>>? SearchResultStrategy
		{
			get => (Func<string, Task<IEnumerable<object>>>) GetValue(SearchResultStrategyProperty);
			set => SetValue(SearchResultStrategyProperty, value);
		}

		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.Loaded += AssociatedObject_Loaded;
		}

		protected override void OnDetaching()
		{
			_delayTimer?.Stop();
			AssociatedObject.Loaded -= AssociatedObject_Loaded;
			var textBox = AssociatedObject.GetVisualChildren<TextBox>().FirstOrDefault();
			if(textBox != null) {
				textBox.PreviewTextInput -= textbox_PreviewTextInput;
				textBox.TextChanged -= textbox_TextChanged;
			}
			base.OnDetaching();
		}

		void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
		{
			// A source that is not an ICollection<object>, including null, is replaced by a new
			// ObservableCollection, and that collection receives the results.
			if (AssociatedObject.ItemsSource is ICollection<object>)
			{
				_itemsSource = (ICollection<object>)AssociatedObject.ItemsSource;
			}
			else
			{
				_itemsSource = new System.Collections.ObjectModel.ObservableCollection<object>();
				AssociatedObject.ItemsSource = _itemsSource;
			}

			var textBox = AssociatedObject.GetVisualChildren<TextBox>().FirstOrDefault();
			if(textBox != null) {
				textBox.PreviewTextInput += textbox_PreviewTextInput;
				textBox.TextChanged += textbox_TextChanged;
			}
			if(AssociatedObject.IsKeyboardFocusWithin) {
				AssociatedObject.IsDropDownOpen = true;
			}
		}

		private void textbox_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			if(!AssociatedObject.IsDropDownOpen) {
				AssociatedObject.IsDropDownOpen = true;
			}
		}

		void textbox_TextChanged(object sender, TextChangedEventArgs e)
		{
			var textbox = e.Source as TextBox;
			// The query is the text before the caret, so any text after the caret is ignored.
			// Example: "Graz 8010" with the caret at 4 gives "Graz". With the caret at 0, items
			// are cleared only when the text is empty.
			if(textbox.SelectionStart > 0) {
				_queryText = textbox.Text.Substring(0, textbox.SelectionStart);
				if(_delayTimer != null) {
					// Stop followed by Start restarts the interval, so the tick comes one throttle
					// period after the last keystroke.
					_delayTimer.Stop();
					_delayTimer.Start();
				} else {
#pragma warning disable 4014
					// We don't want to wait for the async operation to complete.
					_ = StartSearch();
#pragma warning restore 4014
				}
			} else if(String.IsNullOrEmpty(textbox.Text)) {
				_itemsSource.RemoveAll();
			}
		}

		void OnDelayTimerTick(object sender, EventArgs e)
		{
			_delayTimer.Stop();
#pragma warning disable 4014
			_ = StartSearch();
#pragma warning restore 4014
		}

		async Task StartSearch()
		{
			if (!String.IsNullOrEmpty(_queryText))
			{
				// While a search is running, new queries are not started; the latest text is
				// searched once the running search finishes.
				if (!IsSearching)
				{
					IsSearching = true;

					if (!String.IsNullOrEmpty(_queryText) && SearchResultStrategy != null)
					{
						// The query is captured so the finally block can tell whether a newer
						// _queryText was typed during the await.
						var query = _queryText;
						try
						{
							var results = await SearchResultStrategy(query);

							_itemsSource.Assimilate(results);
							if(AutoSelectSingleEntry && _itemsSource.Count == 1) {
								AssociatedObject.SelectedItem = _itemsSource.First();
							}
						}
						finally
						{
							IsSearching = false;
							if (_queryText != query)
							{
								_ = StartSearch();
							}
						}
					}
				}
			}
			else
			{
				_itemsSource.RemoveAll();
			}
		}
	}
}
