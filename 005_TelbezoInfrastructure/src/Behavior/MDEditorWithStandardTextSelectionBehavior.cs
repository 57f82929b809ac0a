/*
 * Inserts a standard text chosen in a StandardTextView into the attached editor's text area, then
 * focuses the editor. If the text contains "spezifizieren", that word is selected. The
 * subscription is made when StandardTextView is assigned, and each selection runs the insert
 * through TextAreaStandardTextInputHandler with spellcheck turned off.
 */
#nullable enable

using System;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Xaml.Behaviors;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.MDEditor;

namespace Telbezo.Infrastructure.Behavior
{
	public class MDEditorWithStandardTextSelectionBehavior : Behavior<MDEditor.MDEditor>
	{
		public static readonly DependencyProperty StandardTextViewProperty = DependencyProperty.Register("StandardTextView", typeof(StandardTextView), typeof(MDEditorWithStandardTextSelectionBehavior), new PropertyMetadata(null, OnStandardTextViewChanged));

		public StandardTextView? StandardTextView
		{
			get => (StandardTextView?)GetValue(StandardTextViewProperty);
			set => SetValue(StandardTextViewProperty, value);
		}

		private static void OnStandardTextViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			if(d is MDEditorWithStandardTextSelectionBehavior me) {
				if(args.NewValue is StandardTextView stv) {
					stv.StandardTextSelected += me.Stv_StandardTextSelected;
				}
			}
		}

		void Stv_StandardTextSelected(object sender, RoutedEventArgs e)
		{
			if(e is StandardTextSelectedRoutedEventArgs stsrArgs) {
				bool prevSpellcheckEnabled = AssociatedObject.IsSpellcheckEnabled;
				AssociatedObject.IsSpellcheckEnabled = false;
				var stih = new TextAreaStandardTextInputHandler(AssociatedObject.Editor.TextArea);
				stih.Apply(stsrArgs);
				AssociatedObject.IsSpellcheckEnabled = prevSpellcheckEnabled;

				// AvalonEditor seems to be reacting with a small timeout only, but no mechanism to wait for it.
				Task.Delay(25)
					.ContinueWith(
					x => {
						// The continuation has no scheduler and runs off the UI thread, so editor
						// access goes through the application dispatcher.
						Application.Current.Dispatcher.Invoke(
							new Action(() => {
								int indexOfSpecify = stsrArgs.Item.IndexOf("spezifizieren");
								if(indexOfSpecify >= 0) {
									// This assumes the caret sits right after the inserted text.
									// Example: an item of length 19 with the word at index 6 and
									// the caret at 119 gives 119 - 19 + 6 = 106. The 13 is the
									// length of the word.
									int insertionPoint = AssociatedObject.Editor.TextArea.Caret.Offset - stsrArgs.Item.Length + indexOfSpecify;
									AssociatedObject.Editor.Select(insertionPoint, 13);
								}
								FocusBehavior.SetFocus(AssociatedObject.Editor.TextArea);
							})
						);
					}
				);
			}
		}
	}
}
