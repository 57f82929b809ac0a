using System.Windows.Input;

namespace Telbezo.Infrastructure;

/// <summary>
/// A command running a delegate with the command parameter. CanExecute is asked again whenever
/// WPF re-queries commands, or at once through OnCanExecuteChanged.
/// </summary>
public class RelayCommand(Action<object> execute, Predicate<object> canExecute = null) : ICommand
{
    event EventHandler _canExecuteChanged;

    public event EventHandler CanExecuteChanged
    {
        add
        {
            CommandManager.RequerySuggested += value;
            _canExecuteChanged += value;
        }
        remove
        {
            CommandManager.RequerySuggested -= value;
            _canExecuteChanged -= value;
        }
    }

    public bool CanExecute(object parameter) => canExecute?.Invoke(parameter) ?? true;

    public void Execute(object parameter) => execute?.Invoke(parameter);

    public void OnCanExecuteChanged() => _canExecuteChanged?.Invoke(this, EventArgs.Empty);
}
