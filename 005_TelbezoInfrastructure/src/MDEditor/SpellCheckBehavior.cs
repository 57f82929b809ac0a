/*
 * Adds spell checking to an AvalonEdit TextEditor. Typing turns off the underlining colorizer and
 * restarts a one-shot 300 ms timer. When the timer fires, Redraw re-enables the colorizer and
 * redraws the view, provided IsEnabled is set. The colorizer's slow-spellcheck signal turns
 * IsEnabled off. Opening the context menu copies the document into a hidden WPF TextBox to get
 * suggestions for the word under the mouse. The menu items then replace that word in the document.
 */
using System;
using System.Timers;
using System.Windows.Controls;

using Microsoft.Xaml.Behaviors;

using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit.Rendering;
using DependencyObject = System.Windows.DependencyObject;
using EventArgs = System.EventArgs;
using DependencyPropertyChangedEventArgs = System.Windows.DependencyPropertyChangedEventArgs;
using ContextMenuEventArgs = System.Windows.Controls.ContextMenuEventArgs;
using MenuItem = System.Windows.Controls.MenuItem;
using RoutedEventArgs = System.Windows.RoutedEventArgs;
using Timer = System.Timers.Timer;
using Telbezo.Common;
using System.Windows;

namespace Telbezo.Infrastructure.MDEditor
{
	class SpellCheckBehavior : Behavior<TextEditor>
	{
		private TextBox textBox;
		private Timer _timer = new Timer();
		private Dispatcher _dispatcher;
		private TextEditor textEditor;
		private SpellingErrorColorizer _colorizer;
		bool _wasSlowSpellcheckDetected;

		public static readonly DependencyProperty IsEnabledProperty
			= DependencyProperty.Register(nameof(IsEnabled), typeof(bool), typeof(SpellCheckBehavior), new PropertyMetadata(true, OnIsEnabledChanged));

		///<summary>
		/// Controls whether the textbox is spellchecked automatically as the user types
		///</summary>
		public bool IsEnabled
		{
			get => (bool)GetValue(IsEnabledProperty);
			set => SetValue(IsEnabledProperty, value);
		}

		public SpellCheckBehavior()
		{
			_timer.Interval = 300;
			_timer.Elapsed += _timer_Elapsed;
			_timer.AutoReset = false;
		}

		private void _timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			_timer.Stop();
			// Invoke blocks the timer's thread-pool thread until Redraw has run on the dispatcher
			// captured in OnAttached.
			_dispatcher.Invoke(Redraw);
		}

		private void Redraw()
		{
			if (textEditor != null && IsEnabled)
			{
				_colorizer.IsEnabled = true;
				textEditor.TextArea.TextView.Redraw();
			}
		}

		protected override void OnAttached()
		{
			// The timer is only started from the TextChanged handler added below, so the
			// dispatcher is always set before Elapsed can run.
			_dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
			textEditor = AssociatedObject;
			if (textEditor != null)
			{
				// just need something to do the spell-checking, you could use something other than a TextBox 
				textBox = new TextBox();
				textEditor.ContextMenuOpening += textEditor_ContextMenuOpening;
				_colorizer = new SpellingErrorColorizer();
				_colorizer.SlowSpellcheckDetected += (s, e) =>
				{
					// Only the first slow detection turns IsEnabled off. If it is switched back
					// on, later detections leave it on, although the colorizer still disables
					// itself for that pass.
					if (_wasSlowSpellcheckDetected == false)
					{
						IsEnabled = false;
						_wasSlowSpellcheckDetected = true;
					}
				};
				textEditor.TextArea.TextView.LineTransformers.Add(_colorizer);

				textEditor.TextChanged += (s, e) =>
				{
					// Underlining stays off while typing continues and returns only when the timer
					// fires after 300 ms without changes.
					_colorizer.IsEnabled = false;
					_timer.Stop();
					_timer.Start();
				};
			}
			base.OnAttached();
		}

		private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			SpellCheckBehavior behavior = d as SpellCheckBehavior;
			// Only switching on triggers a redraw. Switching off leaves the colorizer alone until
			// the next text change disables it, after which Redraw skips re-enabling it.
			if (behavior != null && behavior.IsEnabled)
			{
				behavior.Redraw();
			}
		}
		
		private void textEditor_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			// Get the mouse click position:
			TextViewPosition? mousePosition = textEditor.GetPositionFromPoint(new Point(e.CursorLeft, e.CursorTop));
			if (mousePosition != null)
			{
				// Remove the default AvalonEdit context menu:
				textEditor.ContextMenu = null;
				// Because the whole text is copied into the TextBox, this document offset is used
				// directly as a TextBox character index.
				var offset = textEditor.Document.GetOffset(mousePosition.Value.Line, mousePosition.Value.Column);
				
				textBox.AcceptsReturn = true;
				textBox.AcceptsTab = true;
				textBox.SpellCheck.IsEnabled = true;
				textBox.Text = textEditor.Text;
				var spellError = textBox.GetSpellingError(offset);
				
				if (spellError != null)
				{
					textEditor.ContextMenu = new ContextMenu();
					var firstIndex = textBox.GetSpellingErrorStart(offset);
					var length = textBox.GetSpellingErrorLength(firstIndex);

					foreach (var suggestion in spellError.Suggestions)
					{
						MenuItem item = new MenuItem();
						item.Header = suggestion;
						item.FontWeight = FontWeights.Bold;
						// The tag holds the error's start and length, so the click handler knows
						// which range to replace.
						item.Tag = new Tuple<int, int>(firstIndex, length);
						item.Click += item_Click;
						textEditor.ContextMenu.Items.Add(item);
					}
				}
			}
		}

		private void item_Click(object sender, RoutedEventArgs e)
		{
			//Replaces misspelled word with selected correction.
			var item = sender as MenuItem;
			if (item != null)
			{
				var tuple = item.Tag as Tuple<int, int>;
				// Replaces the stored range with the suggestion's text in one edit of the
				// AvalonEdit document.
				textEditor.Document.Replace(tuple.Item1, tuple.Item2, item.Header.ToString());
			}
		}
	}
}
