namespace Telbezo.Module.GKK.Bestellung
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for GKKBestellungView.xaml
    /// </summary>
    public partial class GKKBestellungView : UserControl
    {
        #region Constructor

        /// <summary>
        /// Does not call InitializeComponent, so the LayoutRoot grid in the XAML is never created.
        /// </summary>
        public GKKBestellungView()
        {
        }
        #endregion
    }
}
