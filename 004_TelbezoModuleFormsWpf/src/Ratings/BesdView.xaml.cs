using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.Ratings
{
    public partial class BesdView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML: the BESD items, each with its options (and note where it has one), and the total.
        /// </summary>
        public BesdView()
        {
            InitializeComponent();
        }
    }
}
