namespace Telbezo.Module.GKK.Bestellung
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for GKKBestellungEditView.xaml
    /// </summary>
    public partial class GKKBestellungEditView : UserControl
    {
        /// <summary>
        /// InitializeComponent is not called here, so the XAML content of this view is not built.
        /// </summary>
        public GKKBestellungEditView()
        {
        }
    }
}
