using System.Windows.Controls;

namespace Telbezo.Module.GKK.Bestellung;

/// <summary>
/// Dialog content of GKKBestellungSelectViewModel: the earlier orders offered as template for a new one.
/// </summary>
public partial class GKKBestellungSelectView : UserControl
{
    public GKKBestellungSelectView()
    {
        InitializeComponent();
    }
}
