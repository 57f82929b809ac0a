/*
 * Takes finished completions through Completed and offers an OnCompletion event carrying
 * IMDCompletionInfo.
 */
using Telbezo.Common;
//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure.MDEditor;
public interface IMDCompletionDataHandler
{
  void Completed(IMDCompletionInfo info);
  event EventHandler<GenericEventArgs<IMDCompletionInfo>> OnCompletion;
}
