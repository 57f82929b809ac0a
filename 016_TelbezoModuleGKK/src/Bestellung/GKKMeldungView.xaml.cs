using System.Windows.Controls;

namespace Telbezo.Module.GKK.Bestellung
{
    /// <summary>
    /// Interaction logic for GKKMeldungView.xaml
    /// </summary>
    public partial class GKKMeldungView : UserControl
    {
        /// <summary>
        /// InitializeComponent is not called here, so the XAML is not loaded.
        /// </summary>
        public GKKMeldungView()
        {
        }
    }
}
