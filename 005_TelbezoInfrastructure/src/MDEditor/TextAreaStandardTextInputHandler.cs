using System.Text;
using System.Text.RegularExpressions;
using ICSharpCode.AvalonEdit.Editing;
using Telbezo.Infrastructure.Controls;

namespace Telbezo.Infrastructure.MDEditor
{
	/// <summary>
	/// Puts a standard text chosen in the standards view into the text area.
	/// </summary>
	class TextAreaStandardTextInputHandler
	{
		private readonly TextArea _textArea;

		public TextAreaStandardTextInputHandler(TextArea textArea)
		{
			_textArea = textArea;
		}

		/// <summary>
		/// Inserts the text on a line of its own after the caret's line, below those of its
		/// headings (level 2 and deeper, e.g. "## Ziele") the document does not have yet; the caret
		/// ends right after the inserted text.
		/// </summary>
		public void Apply(StandardTextSelectedRoutedEventArgs args)
		{
			if (string.IsNullOrEmpty(args?.Item) || _textArea.Document == null)
			{
				return;
			}

			var document = _textArea.Document;
			var line = document.GetLineByOffset(_textArea.Caret.Offset);
			var offset = line.Offset;
			var text = new StringBuilder();
			if (document.GetText(line.Offset, line.Length).Trim().Length > 0)
			{
				offset = line.EndOffset;
				text.Append(Environment.NewLine);
			}

			foreach (var heading in (args.Headings ?? new Dictionary<string, string>())
			                        .Where(x => Regex.IsMatch(x.Key, @"^Heading[2-6]$"))
			                        .OrderBy(x => x.Key))
			{
				var headingLine = new string('#', heading.Key[^1] - '0') + " " + heading.Value;
				if (!Regex.IsMatch(document.Text, "^" + Regex.Escape(headingLine) + @"[ \t]*\r?$", RegexOptions.Multiline))
				{
					text.Append(headingLine).Append(Environment.NewLine);
				}
			}

			text.Append(args.Item);
			document.Insert(offset, text.ToString());
			_textArea.Caret.Offset = offset + text.Length;
		}
	}
}
