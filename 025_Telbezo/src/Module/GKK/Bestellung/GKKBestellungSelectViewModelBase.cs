/*
 * A base view model for choosing one GKK order from a fixed list. The constructor copies the given
 * orders into an array and preselects the first one. Selected raises PropertyChanged only when a
 * different instance is assigned.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Telbezo.Data.Gkk;

namespace Telbezo.Module.GKK.Bestellung;
 
public abstract class GKKBestellungSelectViewModelBase : INotifyPropertyChanged
{
    private GKKBestellung _selected;

    public GKKBestellungSelectViewModelBase(IEnumerable<GKKBestellung> bestellungen)
    {
        // A null sequence leaves both Bestellungen and Selected null; an empty sequence gives an
        // empty array and no selection.
        Bestellungen = bestellungen?.ToArray();
        Selected = Bestellungen?.FirstOrDefault();
    }

    public GKKBestellung[] Bestellungen { get; }

    public GKKBestellung Selected
    {
        get => _selected;
        set
        {
            if (!ReferenceEquals(_selected, value))
            {
                _selected = value;
                RaisePropertyChanged();
            }
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
