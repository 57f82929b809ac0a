/*
 * Holds the selection state for the screening form and writes it back into a PCSTool's
 * SelectedKeys. SetData stores the record and calls InitializeEdit, which builds one selectable
 * entry per criterion key, split by first letter into As and Bs. It subscribes to each entry's
 * change events and then marks the entries already listed in SelectedKeys. Those handlers keep
 * SelectedKeys in sync and recompute IsBsVisible (any A selected) and PCIndicated (two or more B
 * selected), each of which raises PropertyChanged only on an actual change.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Telbezo.Infrastructure;

namespace Telbezo.Data.Forms.Palliativ;

public class PCSToolViewModel : INotifyPropertyChanged
{
    /// <summary>
    /// Expression-bodied, so every access creates a new localization instance with new
    /// dictionaries.
    /// </summary>
    private PCSToolLocalization _loc => new();
    private PCSTool? _data;
    
    public void SetData(PCSTool data)
    {
        _data = data;
        InitializeEdit();
    }

    public PCSTool? Data => _data;
    
    public SelectableEntity<string>[] As { get; private set; }
    
    public SelectableEntity<string>[] Bs { get; private set; }
    
    private bool _isBsVisible;
    
    public bool IsBsVisible
    {
        get => _isBsVisible;
        private set
        {
            if (_isBsVisible != value)
            {
                _isBsVisible = value;
                RaisePropertyChanged();
            }
        }
    }
    
    private bool _pCIndicated;
    
    public bool PCIndicated
    {
        get => _pCIndicated;
        private set
        {
            if (_pCIndicated != value)
            {
                _pCIndicated = value;
                RaisePropertyChanged();
            }
        }
    }

    
    public void InitializeEdit()
    {
        // Calling InitializeEdit again replaces both arrays with new, unselected entries built
        // from the localization keys.
        As = _loc.Items.Where(x => x.Key.StartsWith('A')).Select(x => new SelectableEntity<string>(x.Key)).ToArray();
        Bs = _loc.Items.Where(x => x.Key.StartsWith('B')).Select(x => new SelectableEntity<string>(x.Key)).ToArray();

        foreach (var a in As)
        {
            a.PropertyChanged += As_PropertyChanged;
        }
        foreach (var b in Bs)
        {
            b.PropertyChanged += Bs_PropertyChanged;
        }
    
    
        // The handlers are attached before this loop, so any change events these assignments raise
        // update the flags from the stored keys. The Contains check in
        // SetSelectedKeysForSelectableEntity keeps a restored key from being added twice.
        if (_data != null)
        {
            foreach (var selected in _data.SelectedKeys)
            {
                // Any key not starting with 'A' is looked up in Bs, and First throws
                // InvalidOperationException when no entry has that key.
                if (selected.StartsWith('A'))
                {
                    As.Where(x => x.Entity == selected).First().IsSelected = true;
                }
                else
                {
                    Bs.Where(x => x.Entity == selected).First().IsSelected = true;
                }
            }
        }
    }

    private void As_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Runs on any property change of an A entry. For example, selecting only A-2 makes this
        // true, and clearing it makes it false again.
        IsBsVisible = As.Where(x => x.IsSelected).Any();
        
        if (sender is SelectableEntity<string> se)
        {
            SetSelectedKeysForSelectableEntity(se);
        }
    }

    private void Bs_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // For example, selecting B-1 and B-3 gives a count of 2, so this becomes true; deselecting
        // either one drops it back to false.
        PCIndicated = Bs.Count(x => x.IsSelected) >= 2;
        
        if (sender is SelectableEntity<string> se)
        {
            SetSelectedKeysForSelectableEntity(se);
        }
    }

    private void SetSelectedKeysForSelectableEntity(SelectableEntity<string> se)
    {
        // Without a record, selections only change the flags.
        if (_data == null) return;
        
        var key = se.Entity;
        // The Contains checks make adding and removing idempotent, so repeated events for the same
        // state neither duplicate a key nor remove one that is absent.
        if (se.IsSelected && !_data.SelectedKeys.Contains(key))
        {
            _data.SelectedKeys.Add(key);
        }
        else if (!se.IsSelected && _data.SelectedKeys.Contains(key))
        {
            _data.SelectedKeys.Remove(key);
        }
    }
    
    public event PropertyChangedEventHandler? PropertyChanged;
    
    /// <summary>
    /// CallerMemberName fills in the calling property's name, for example "PCIndicated".
    /// </summary>
    private void RaisePropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
