namespace Telbezo.Infrastructure;

/// <summary>
/// Runs an action whenever a current-item holder changes (its CurrentChanged2), until
/// Deactivate2 detaches it.
/// </summary>
public class CurrentChanged2Observer : IDeactivate2
{
    private ICurrent? _current;
    private Action? _toDo;

    public CurrentChanged2Observer(ICurrent current, Action toDo)
    {
        _current = current;
        _toDo = toDo;
        _current.CurrentChanged2 += OnCurrentChanged2;
    }

    private void OnCurrentChanged2(object? sender, EventArgs e) => _toDo?.Invoke();

    public void Deactivate2()
    {
        if (_current != null) _current.CurrentChanged2 -= OnCurrentChanged2;
        _current = null;
        _toDo = null;
    }
}
