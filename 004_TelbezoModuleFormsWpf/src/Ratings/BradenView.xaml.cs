using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.Ratings
{
    public partial class BradenView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML: the Braden items, each with its options, and the total with the risk.
        /// </summary>
        public BradenView()
        {
            InitializeComponent();
        }
    }
}
