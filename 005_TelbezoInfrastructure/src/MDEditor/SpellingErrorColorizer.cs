using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace Telbezo.Infrastructure.MDEditor
{
	///<summary>
	/// Underlines misspelled words in the lines shown by AvalonEdit
	///</summary>
	public class SpellingErrorColorizer : DocumentColorizingTransformer
	{
		// Set to false if you want to clear the decorations from within your own code
		public bool IsEnabled { get; set; }

		/// <summary>
		/// Once one line takes longer than this to check, SlowSpellcheckDetected fires and the
		/// colorizer disables itself.
		/// </summary>
		public TimeSpan SlowSpellcheckThreshold { get; set; } = TimeSpan.FromMilliseconds(100);

		public event EventHandler SlowSpellcheckDetected;

		private TextDecorationCollection collection;

		// Just a text box, but we will use it to perform spell-check.
		TextBox staticTextBox = new TextBox();

		public SpellingErrorColorizer()
		{
			// create a TextDecorationCollection to set our text decoration, we'll reuse this as it's unchanging
			collection = new TextDecorationCollection();
			TextDecoration textDecoration = new TextDecoration();
			textDecoration.Pen = new Pen()
			{
				Thickness = 1,
				DashStyle = DashStyles.DashDot,
				Brush = new SolidColorBrush(Colors.Red)
			};
			textDecoration.PenThicknessUnit = TextDecorationUnit.FontRecommended;
			collection.Add(textDecoration);

			staticTextBox.AcceptsReturn = true;
			staticTextBox.AcceptsTab = true;
			staticTextBox.SpellCheck.IsEnabled = true;
		}

		protected override void ColorizeLine(DocumentLine line)
		{
			if (IsEnabled == false)
				return;

			DateTime startingTime = DateTime.Now;

			// now some minor  optimisations,check if the line length is zero
			int lineStartOffset = line.Offset;
			// Empty lines are skipped, since they have nothing to check.
			if (line.EndOffset <= lineStartOffset)
				return;

			// get the text
			string text = CurrentContext.GetText(line.Offset, line.Length).Text;

			// The text box is reassigned only when the text differs, which avoids a new spellcheck
			// pass when the same line is drawn again.
			if (string.Equals(text, staticTextBox.Text) == false)
			{
				staticTextBox.Text = text;
			}
			// get our line length
			int lineLength = line.Length;

			// we will start at the beginning of our text box, and call GetNextSpellingErrorCharacterIndex
			int nextErrorIndex = staticTextBox.GetNextSpellingErrorCharacterIndex(0, LogicalDirection.Forward);
			// Indexes are relative to the line, so they are bounded by the line length and shifted
			// by lineStartOffset for ChangeLinePart.
			while (nextErrorIndex < lineLength)
			{
				// no more spell error, we can exit the loop
				if (nextErrorIndex == -1)
					break;

				int spellErrorLength = staticTextBox.GetSpellingErrorLength(nextErrorIndex);

				if (spellErrorLength > 0)
				{
					base.ChangeLinePart(
						lineStartOffset + nextErrorIndex,  // startOffset
						lineStartOffset + nextErrorIndex + spellErrorLength,  // endOffset
						(Action<VisualLineElement>)(
						element =>
						{
							element.TextRunProperties.SetTextDecorations(collection);
						})
					);
				}
				// The search resumes after the current error; if its length is 0 the search
				// restarts at the same index.
				nextErrorIndex = staticTextBox.GetNextSpellingErrorCharacterIndex(nextErrorIndex + spellErrorLength, LogicalDirection.Forward);
			}

			// Wall-clock time is measured per line, so a single slow line is enough to switch
			// checking off.
			if (DateTime.Now.Subtract(startingTime) > SlowSpellcheckThreshold)
			{
				SlowSpellcheckDetected?.Invoke(this, new System.EventArgs());
				IsEnabled = false;
			}
		}
	}
}
