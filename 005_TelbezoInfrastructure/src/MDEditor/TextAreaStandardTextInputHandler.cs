using ICSharpCode.AvalonEdit.Editing;

namespace Telbezo.Infrastructure.MDEditor
{
	/// <summary>
	/// Holds only the text area and adds no behaviour of its own.
	/// </summary>
	class TextAreaStandardTextInputHandler
	{
		private readonly TextArea _textArea;

		public TextAreaStandardTextInputHandler(TextArea textArea)
		{
			_textArea = textArea;
		}
	}
}
