using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.Palliativ
{
    /// <summary>
    /// The paediatric palliative state of the form (PaediatricPalliativDataViewModel).
    /// </summary>
    public partial class PaediatricPalliativDataView : UserControl
    {
        public PaediatricPalliativDataView()
        {
            InitializeComponent();
        }
    }
}
