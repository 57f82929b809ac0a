//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure.MDEditor;
/// <summary>
/// Reports the current MDPosition, line and column, the current line's text and the headers. It
/// raises PositionChanged when the position moves.
/// </summary>
public interface IMDPositionProvider
{
  MDPosition Position { get; }
  Boolean IsInFirstLine { get; }
  String[] GetHeaders();
  String GetCurrentLineText();
  Int32 CurrentLine { get; }
  Int32 CurrentColumn { get; }
  event EventHandler PositionChanged;
}
