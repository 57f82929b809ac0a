/*
 * Code-behind for a WPF user control; the constructor only calls InitializeComponent to build the
 * content declared in its XAML.
 */
namespace Telbezo.Module.GKK.Bestellung
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for GKKBestellungView.xaml
    /// </summary>
    public partial class GKKBestellungView : UserControl
    {
        #region Constructor

        public GKKBestellungView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
