/*
 * Navigation item that runs a task when chosen, with an optional can-execute check that defaults
 * to null.
 */
namespace Telbezo.Infrastructure.Navigation;

public class NavItemForAction(NavUri uri, Func<Task> getTask, Func<Task<bool>> getCanExecuteTask = null, int sort = 0)
    : NavItemForIcon(uri, sort)
{
    private readonly Func<Task> _getTask = getTask;

    private readonly Func<Task<bool>> _getCanExecuteTask = getCanExecuteTask;

    public Func<Task> GetTask() { return _getTask; }

    public Func<Task<bool>> GetCanExecuteTask() { return _getCanExecuteTask; }
}
