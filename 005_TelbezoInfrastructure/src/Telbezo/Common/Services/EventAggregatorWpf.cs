/*
 * Runs each publish of the base aggregator on the dispatcher of the thread that constructed the
 * instance, and the caller blocks until it has started there. The returned task completes once the
 * base publish task ends, whether it succeeded or not.
 */
using System.Windows.Threading;

namespace Telbezo.Common.Services
{
    public class EventAggregatorWpf : EventAggregator
    {
        private readonly Dispatcher _dispatcher;

        public EventAggregatorWpf()
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
        }

        public override Task PublishAsync(object message)
        {
            var result = new TaskCompletionSource<object?>();

            _dispatcher.Invoke(() =>
            {
                base.PublishAsync(message).ContinueWith(x =>
                {
                    result.SetResult(new());
                });
            });

            return result.Task;
        }
    }
}
