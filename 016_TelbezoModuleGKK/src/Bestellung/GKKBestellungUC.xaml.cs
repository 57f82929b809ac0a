using System.Windows.Controls;

namespace Telbezo.Module.GKK.Bestellung;

/// <summary>
/// Interaktionslogik für GKKBestellungUC.xaml
/// </summary>
public partial class GKKBestellungUC : UserControl
{
    /// <summary>
    /// Code-behind only loads the XAML; behavior lives in GKKBestellungViewModel.
    /// </summary>
    public GKKBestellungUC()
    {
        InitializeComponent();
    }
}
