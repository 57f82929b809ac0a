/*
 * Tracks where the caret of an AvalonEdit TextArea sits in a Markdown document: start, help
 * prefix, header or body. It also tracks whether the caret is on the first line and the path of
 * enclosing headers. The constructor subscribes to caret moves and computes the initial state.
 * Each move reruns SetPosition, which compares the new values with the stored ones and raises
 * PositionChanged at most once per move.
 */
using System;
using System.Linq;
using System.Windows;

using ICSharpCode.AvalonEdit.Editing;

using Telbezo.Common;

namespace Telbezo.Infrastructure.MDEditor
{
	public class MDPositionForTextArea : NotifyPropertyChangedBase2, IMDPositionProvider
	{
		/// <summary>
		/// Joins the header path into one string so SetPosition can detect a changed path with a
		/// single comparison.
		/// </summary>
		public static readonly string HeadersDelimiter = "\\";

		private readonly TextArea _area;

		public MDPositionForTextArea(TextArea area)
		{
			_area = area;
			// A weak subscription keeps the caret from holding this provider alive.
			WeakEventManager<Caret, EventArgs>.AddHandler(area.Caret, nameof(area.Caret.PositionChanged), Caret_PositionChanged);
			SetPosition();
		}

		private MDPosition _position;

		public MDPosition Position
		{
			get => _position;
			private set => SetProperty(ref _position, value, () => Position);
		}

		bool _isInFirstLine;

		public bool IsInFirstLine
		{
			get => _isInFirstLine;
			private set => SetProperty(ref _isInFirstLine, value, () => IsInFirstLine);
		}

		public int CurrentLine => _area.Caret.Line;
		public int CurrentColumn => _area.Caret.Column;

		public string[] GetHeaders()
		{
			string text = null;
			if (_area.Document != null)
			{
				int currentLine = _area.Caret.Line;
				int currentCol = _area.Caret.Column;
				var firstLine = _area.Document.Lines[currentLine - 1];
				text = _area.Document.GetText(0, firstLine.EndOffset);
				if (currentLine == 1)
				{
					if (currentCol == 2 && text.StartsWith('?'))
						text = text[1..];
				}
			}
			if (string.IsNullOrEmpty(text))
				return Array.Empty<string>();
			return MarkdownScanner.GetHeadersForPosition(text).ToArray();
		}

		public string GetCurrentLineText()
		{
			var currentLine = _area.Document.Lines[_area.Caret.Line - 1];
			return _area.Document.GetText(currentLine.Offset, currentLine.Length);
		}

		void SetPosition()
		{
			MDPosition newPosition = MDPosition.None;
			bool isInFirstLine = false;
			int currentLine = 0, currentCol = 0;
			if (_area != null && _area.Caret != null && _area.Document != null && _area.Document.TextLength > 0)
			{
				currentLine = _area.Caret.Line;
				currentCol = _area.Caret.Column;
				var line = _area.Document.Lines[currentLine - 1];
				var text = _area.Document.GetText(line.Offset, line.Length);
				if (currentLine == 1 && currentCol == 1)
					newPosition = MDPosition.Start;
				else if (currentLine == 1 && currentCol == 2 && text.StartsWith('?'))
					newPosition = MDPosition.Help;
				else if (text.StartsWith('#'))
					newPosition = MDPosition.Header;
				else
					newPosition = MDPosition.Body;
				isInFirstLine = currentLine == 1;
			}
			bool isChanged = false;
			if (Position != newPosition)
			{
				Position = newPosition;
				isChanged = true;
			}
			if (IsInFirstLine != isInFirstLine)
			{
				IsInFirstLine = isInFirstLine;
				isChanged = true;
			}
			// The header path is compared as well, so moving into another section raises the event
			// even when Position and IsInFirstLine stay the same.
			var headersStr = string.Join(HeadersDelimiter, GetHeaders());
			if (headersStr != _headers)
			{
				_headers = headersStr;
				isChanged = true;
			}
			if (isChanged)
				ReportPositionChanged();
		}

		void Caret_PositionChanged(object sender, EventArgs e)
		{
			SetPosition();
		}

		private EventHandler _positionChanged;
		private string _headers;

		public event EventHandler PositionChanged
		{
			add => _positionChanged += value;
			remove => _positionChanged -= value;
		}

		void ReportPositionChanged()
		{
			_positionChanged?.Invoke(this, new EventArgs());
		}
	}
}
