using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.Onkologisch
{
    public partial class OncologicalDataView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML: the oncological state of the form.
        /// </summary>
        public OncologicalDataView()
        {
            InitializeComponent();
        }
    }
}
