namespace Telbezo.Common;

/// <summary>
/// Runs an action once when disposed, e.g. to reset a flag on every exit of a using scope.
/// </summary>
public sealed class ExecuteOnDisposeWrapper(Action onDispose) : IDisposable
{
    private Action? _onDispose = onDispose;

    public void Dispose()
    {
        _onDispose?.Invoke();
        _onDispose = null;
    }
}
