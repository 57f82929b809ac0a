/*
 * Observable tree node for a navigation address whose children the facade supplies. Subclasses add
 * tab and group behaviour.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Telbezo.Infrastructure.Navigation;

public class NavNode(INavigationFacade facade, NavUri uri) : INotifyPropertyChanged, INavNode
{
    protected   INavigationFacade _facade       = facade;
    public      NavUri         Uri          { get; } = uri;
    /// <summary>
    /// The label comes from the address at its own depth, so a group address yields the group
    /// segment.
    /// </summary>
    public      string         Label        => Uri.GetLabel();
    bool _isHighlighted;

    public bool IsHighlighted
    {
        get { return _isHighlighted; }
        set
        {
            // Raises PropertyChanged only on a real change, so setting the same value again
            // notifies nobody.
            if (_isHighlighted != value)
            {
                _isHighlighted = value;
                OnPropertyChanged();
            }
        }
    }

    public IEnumerable<INavNode> Children => GetChildren();

    public override string ToString() { return Label; }

    protected virtual IEnumerable<INavNode> GetChildren()
    {
        // Asks the facade again on every read of Children, snapshotting the result with ToList.
        // Without a facade the node has no children.
        return _facade?.GetNavigationNodes(Uri).ToList() ?? (IEnumerable<INavNode>)new INavNode[0];
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
}
