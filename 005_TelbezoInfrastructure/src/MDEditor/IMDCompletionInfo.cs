//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure.MDEditor;
/// <summary>
/// Carries a completion's MDPosition together with its text and input strings.
/// </summary>
public interface IMDCompletionInfo
{
  MDPosition Position { get; }
  String Text { get; }
  String Input { get; }
}
