using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.Onkologisch
{
    public partial class OncologicalDataView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML, whose root is an empty grid.
        /// </summary>
        public OncologicalDataView()
        {
            InitializeComponent();
        }
    }
}
