using System.Windows.Controls;

namespace Telbezo.Module.GKK.Bestellung
{
    /// <summary>
    /// Interaction logic for GKKSettingsView.xaml
    /// </summary>
    public partial class GKKSettingsView : UserControl
    {
        /// <summary>
        /// Hosts the settings view and its generated layout.
        /// </summary>
        public GKKSettingsView()
        {
            this.InitializeComponent();
        }
    }
}
