namespace Telbezo.Common.Services;

/// <summary>
/// Passes messages to every subscriber that implements IHandle for the message's type.
/// </summary>
public interface IEventAggregator
{
    void Subscribe(object subscriber);

    void Unsubscribe(object subscriber);

    Task PublishAsync(object message);
}

public interface IHandle<in T>
{
    Task HandleAsync(T message);
}

/// <summary>
/// Subscribers are held weakly, so a subscriber that is collected stops receiving messages without
/// unsubscribing. Handlers run one after another, in subscription order.
/// </summary>
public class EventAggregator : IEventAggregator
{
    private readonly List<WeakReference<object>> _subscribers = new();

    public void Subscribe(object subscriber)
    {
        lock (_subscribers)
        {
            if (!_subscribers.Any(x => x.TryGetTarget(out var s) && ReferenceEquals(s, subscriber)))
                _subscribers.Add(new WeakReference<object>(subscriber));
        }
    }

    public void Unsubscribe(object subscriber)
    {
        lock (_subscribers)
        {
            _subscribers.RemoveAll(x => !x.TryGetTarget(out var s) || ReferenceEquals(s, subscriber));
        }
    }

    public virtual async Task PublishAsync(object message)
    {
        object[] targets;
        lock (_subscribers)
        {
            _subscribers.RemoveAll(x => !x.TryGetTarget(out _));
            targets = _subscribers.Select(x => x.TryGetTarget(out var s) ? s : null).OfType<object>().ToArray();
        }

        var handlerType = typeof(IHandle<>).MakeGenericType(message.GetType());
        foreach (var target in targets)
        {
            var handlers = target.GetType().GetInterfaces()
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IHandle<>)
                            && i.GetGenericArguments()[0].IsAssignableFrom(message.GetType()));
            foreach (var handler in handlers)
            {
                var task = (Task?)handler.GetMethod(nameof(IHandle<object>.HandleAsync))!.Invoke(target, [message]);
                if (task != null) await task;
            }
        }
    }
}
