using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.Palliativ
{
    /// <summary>
    /// The palliative state of the form (PalliativDataViewModel).
    /// </summary>
    public partial class PalliativDataView : UserControl
    {
        public PalliativDataView()
        {
            InitializeComponent();
        }
    }
}
