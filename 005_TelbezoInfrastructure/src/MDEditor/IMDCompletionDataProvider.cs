// ReSharper disable UseNameofExpression
// ReSharper disable RedundantNameQualifier
namespace Telbezo.Infrastructure.MDEditor;
public interface IMDCompletionDataProvider
{
  /// <summary>
  /// Fills data with completion items for the current position.
  /// </summary>
  bool GetForTextEntered(IMDPositionProvider mdPosition,
                              List<ICSharpCode.AvalonEdit.CodeCompletion.ICompletionData> data);
}
