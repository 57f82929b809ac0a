using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Telbezo.Common.UI;

/// <summary>
/// Runs an action without parameter (the parameter of Execute is ignored); dialogs mark one as the
/// default (Enter) and one as the cancel (Esc) answer.
/// </summary>
public sealed class ActionCommandSync(string name, Action execute, Func<bool>? canExecute = null) : ActionCommandBase<object>(name), INotifyPropertyChanged
{
    bool _isDefaultCommand;
    bool _isCancelCommand;

    public event PropertyChangedEventHandler? PropertyChanged;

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

    public override bool CanExecute(object parameter) => canExecute?.Invoke() ?? true;

    public override void Execute(object parameter)
    {
        if (CanExecute(parameter))
        {
            execute();
        }
    }

    /// <summary>
    /// Asks the command again whether it can run and tells the bound controls.
    /// </summary>
    public void EvalCanExecute() => RaiseCanExecuteChanged();

    private void OnPropertyChanged([CallerMemberName] string? propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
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
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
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
