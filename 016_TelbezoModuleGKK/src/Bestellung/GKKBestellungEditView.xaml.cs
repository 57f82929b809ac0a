/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
namespace Telbezo.Module.GKK.Bestellung
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for GKKBestellungEditView.xaml
    /// </summary>
    public partial class GKKBestellungEditView : UserControl
    {
        public GKKBestellungEditView()
        {
            InitializeComponent();
        }
    }
}
