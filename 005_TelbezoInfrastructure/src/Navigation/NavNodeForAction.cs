/*
 * Leaf menu node holding one or more address-and-task entries. The first entry supplies its
 * address and label, and more than one entry means it shows a submenu. Action-based constructors
 * wrap each action in Task.Run, so it runs on the thread pool. Both Execute overloads close the
 * submenu before awaiting the chosen task.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Telbezo.Infrastructure.Navigation;

public class NavNodeForAction : INavNode, INotifyPropertyChanged
{
    bool        _isHighlighted;
    /// <summary>
    /// Needs at least one entry; Uri, Label and Execute() all index element 0.
    /// </summary>
    private readonly (NavUri uri, Func<Task> task)[] _entries;

    public NavNodeForAction(IEnumerable<(NavUri uri, Func<Task> task)> entries)
    {
        _entries = entries.ToArray();
    }

    public NavNodeForAction(NavUri uri, Func<Task> task)
        : this(new[] { (uri, task) })
    {
    }

    public NavNodeForAction(IEnumerable<(NavUri uri, Action action)> entries)
    {
        // Each action is wrapped so that invoking the entry schedules it with Task.Run and returns
        // that task.
        _entries = entries.Select(x => (x.uri, new Func<Task>(() => Task.Run(x.action)))).ToArray();
    }

    public NavNodeForAction(NavUri uri, Action action)
        : this(new[] { (uri, action) })
    {
    }

    bool _isOpen;

    public bool SubmenuIsOpen
    {
        get { return _isOpen; }
        set
        {
            if (_isOpen != value)
            {
                _isOpen = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// True with two or more entries; a single entry is executed directly.
    /// </summary>
    public bool HasSubmenu => _entries.Length > 1;

    public IEnumerable<NavUri> Entries => _entries.Select(x => x.uri);
    public NavUri Uri => _entries[0].uri;

    public string Label => Uri.Label;

    public bool IsHighlighted
    {
        get { return _isHighlighted; }
        set
        {
            if (_isHighlighted != value)
            {
                _isHighlighted = value;
                OnPropertyChanged();
            }
        }
    }

    public void OpenSubmenu()  {  SubmenuIsOpen = true; }
    public void CloseSubmenu() { SubmenuIsOpen = false;  }

    public async Task Execute()
    {
        // Closed first, so the submenu is already shut while the task runs.
        SubmenuIsOpen = false;
        await _entries[0].task();
    }

    public async Task Execute(NavUri uri)
    {
        SubmenuIsOpen = false;
        // Picks the first entry whose address equals uri; if none matches, First throws
        // InvalidOperationException.
        await _entries.Where(x => x.uri.Equals(uri)).First().task();
    }

    public IEnumerable<INavNode> Children => Array.Empty<INavNode>();

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
}
