using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.Biographies
{
    public partial class BiographyView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML: one text per biography item.
        /// </summary>
        public BiographyView()
        {
            InitializeComponent();
        }
    }
}
