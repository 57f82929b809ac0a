using System.Windows.Controls;

namespace Telbezo.Module.GKK.Bestellung
{
    /// <summary>
    /// Interaction logic for GKKMeldungView.xaml
    /// </summary>
    public partial class GKKMeldungView : UserControl
    {
        public GKKMeldungView()
        {
            InitializeComponent();
        }
    }
}
