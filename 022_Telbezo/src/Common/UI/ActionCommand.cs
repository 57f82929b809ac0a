using System.Windows.Input;

namespace Telbezo.Common.UI;

/// <summary>
/// A named command (the name is the caption the views show for it).
/// </summary>
public interface IActionCommand : ICommand
{
    string Name { get; }
}

public interface IActionCommand<in T> : IActionCommand
{
    bool CanExecute(T parameter);
    void Execute(T parameter);
}

/// <summary>
/// A named command taking a parameter of type T; the untyped ICommand calls pass a T or null.
/// </summary>
public abstract class ActionCommandBase<T> : IActionCommand<T>
{
    protected ActionCommandBase(string name)
    {
        Name = name;
    }

    public string Name { get; }

    public event EventHandler? CanExecuteChanged;

    public virtual bool CanExecute(T parameter) => true;

    public abstract void Execute(T parameter);

    public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

    bool ICommand.CanExecute(object? parameter) => CanExecute(parameter is T t ? t : default!);

    void ICommand.Execute(object? parameter) => Execute(parameter is T t ? t : default!);
}

/// <summary>
/// A command whose action is asynchronous; Execute starts it and returns at once.
/// </summary>
public sealed class ActionCommandAsync<T> : ActionCommandBase<T>
{
    private readonly Func<T, Task> _execute;
    private readonly Func<T, bool>? _canExecute;

    public ActionCommandAsync(string name, Func<T, Task> execute, Func<T, bool>? canExecute = null) : base(name)
    {
        _execute = execute;
        _canExecute = canExecute;
    }

    public override bool CanExecute(T parameter) => _canExecute?.Invoke(parameter) ?? true;

    public override async void Execute(T parameter) => await ExecuteAsync(parameter);

    public Task ExecuteAsync(T parameter) => _execute(parameter);
}

public static class ActionCommand
{
    public static ActionCommandAsync<T> CreateAsync<T>(string name, Func<T, Task> execute, Func<T, bool>? canExecute = null) =>
        new(name, execute, canExecute);
    public static ActionCommandSync CreateSync(string name, Action execute, Func<bool>? canExecute = null) =>
        new(name, execute, canExecute);
}

/// <summary>
/// A view model that takes commands from others, each under the id of the one who set it.
/// </summary>
public interface IAcceptActionCommand<T>
{
    void SetCommand(Guid id, ActionCommandBase<T> command);
    void UnSetCommand(Guid id);
}

public enum GestureType
{
    DoubleClick,
}

/// <summary>
/// A gesture (e.g. a double click) made on an entry.
/// </summary>
public sealed class GestureInfo<T> : EventArgs
{
    public GestureInfo(GestureType type, T entity)
    {
        Type = type;
        Entity = entity;
    }

    public GestureType Type { get; }
    public T Entity { get; }
}

public interface IHaveInputGestures<T>
{
    event EventHandler<GestureInfo<T>> OnGesture;
}
