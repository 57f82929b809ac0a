using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Telbezo.Common.UI;

/// <summary>
/// A command with a caption, as shown on buttons and menus; dialogs mark one as the default
/// (Enter) and one as the cancel (Esc) command.
/// </summary>
public interface IActionCommand : ICommand, INotifyPropertyChanged
{
    string Name { get; }
    bool IsDefaultCommand { get; set; }
    bool IsCancelCommand { get; set; }

    /// <summary>
    /// Asks the command again whether it can run and tells the bound controls.
    /// </summary>
    void EvalCanExecute();
}

/// <summary>
/// An action command whose parameter is a T.
/// </summary>
public interface IActionCommand<T> : IActionCommand
{
}

/// <summary>
/// Something that runs commands a view model hands it (e.g. "add" on the current standard),
/// keyed by the id of the one who set it.
/// </summary>
public interface IAcceptActionCommand<T>
{
    void SetCommand(Guid id, ActionCommandBase<T> command);

    void UnSetCommand(Guid id);
}

public abstract class ActionCommandBase<T>(string name) : IActionCommand<T>
{
    bool _isDefaultCommand;
    bool _isCancelCommand;

    public string Name { get; } = name;

    public bool IsDefaultCommand
    {
        get => _isDefaultCommand;
        set { _isDefaultCommand = value; OnPropertyChanged(); }
    }

    public bool IsCancelCommand
    {
        get => _isCancelCommand;
        set { _isCancelCommand = value; OnPropertyChanged(); }
    }

    public event EventHandler? CanExecuteChanged;

    public event PropertyChangedEventHandler? PropertyChanged;

    public abstract bool CanExecute(object? parameter);

    public abstract void Execute(object? parameter);

    public void EvalCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

    public override string ToString() => Name;

    protected void OnPropertyChanged([CallerMemberName] string? propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    protected static T Cast(object? parameter) => parameter is T t ? t : default!;
}

/// <summary>
/// Runs an action without parameter; the parameter of Execute is ignored.
/// </summary>
public class ActionCommandSync(string name, Action execute, Func<bool>? canExecute = null) : ActionCommandBase<object>(name)
{
    public override bool CanExecute(object? parameter) => canExecute?.Invoke() ?? true;

    public override void Execute(object? parameter)
    {
        if (CanExecute(parameter))
        {
            execute();
        }
    }
}

/// <summary>
/// Runs an asynchronous action on a T; while it runs the command cannot run again.
/// </summary>
public class ActionCommandAsync<T>(string name, Func<T, Task> execute, Func<T, bool>? canExecute = null) : ActionCommandBase<T>(name)
{
    bool _isRunning;

    public override bool CanExecute(object? parameter) => !_isRunning && (canExecute?.Invoke(Cast(parameter)) ?? true);

    public override async void Execute(object? parameter)
    {
        if (!CanExecute(parameter))
        {
            return;
        }

        _isRunning = true;
        EvalCanExecute();
        try
        {
            await execute(Cast(parameter));
        }
        catch (Exception e)
        {
            this.Log().Error(e);
        }
        finally
        {
            _isRunning = false;
            EvalCanExecute();
        }
    }
}

public static class ActionCommand
{
    public static ActionCommandSync CreateSync(string name, Action execute, Func<bool>? canExecute = null) =>
        new(name, execute, canExecute);

    public static ActionCommandAsync<T> CreateAsync<T>(string name, Func<T, Task> execute, Func<T, bool>? canExecute = null) =>
        new(name, execute, canExecute);
}

/// <summary>
/// Hands a command on as a plain ICommand, e.g. to a toolbar; with an owner and isChecked it
/// also shows whether the option it switches on is already on (IsChecked follows the owner's
/// property changes).
/// </summary>
public class ActionCommandWrapper : ICommand, INotifyPropertyChanged
{
    readonly IActionCommand _command;
    readonly Func<bool>? _isChecked;

    public ActionCommandWrapper(IActionCommand command) : this(command, null, null)
    {
    }

    public ActionCommandWrapper(IActionCommand command, INotifyPropertyChanged? owner, Func<bool>? isChecked)
    {
        _command = command;
        _isChecked = isChecked;
        _command.CanExecuteChanged += (s, e) => CanExecuteChanged?.Invoke(this, e);
        if (owner != null)
        {
            owner.PropertyChanged += (s, e) =>
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChecked)));
                _command.EvalCanExecute();
            };
        }
    }

    public string Name => _command.Name;

    public bool IsChecked => _isChecked?.Invoke() ?? false;

    public event EventHandler? CanExecuteChanged;

    public event PropertyChangedEventHandler? PropertyChanged;

    public bool CanExecute(object? parameter) => _command.CanExecute(parameter);

    public void Execute(object? parameter) => _command.Execute(parameter);
}
