/*
 * Relays each completion reported through Completed to the OnCompletion subscribers, wrapping the
 * info in GenericEventArgs with this handler as sender; with no subscribers the call does nothing.
 */
using System.Windows;
using Telbezo.Common;

namespace Telbezo.Infrastructure.MDEditor
{
    public class MDCompletionDataHandler : IMDCompletionDataHandler
    {
        private EventHandler<GenericEventArgs<IMDCompletionInfo>>? _onCompletion;

        public event EventHandler<GenericEventArgs<IMDCompletionInfo>>? OnCompletion
        {
            add { this._onCompletion += value; }
            remove { this._onCompletion -= value; }
        }

        public void Completed(IMDCompletionInfo info)
        {
            ReportCompletion(info);
        }

        private void ReportCompletion(IMDCompletionInfo info)
        {
            // Reading the delegate into a local first keeps an unsubscribe from nulling it between
            // the check and the call.
            EventHandler<GenericEventArgs<IMDCompletionInfo>>? completion = this._onCompletion;
            if (completion != null)
            {
                GenericEventArgs<IMDCompletionInfo> e = new GenericEventArgs<IMDCompletionInfo>(info);
                completion(this, e);
            }
        }
    }
}
