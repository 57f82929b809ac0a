using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.Anamneses
{
    public partial class BAssView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML: the scores per region, the total and case severity,
        /// and the questions of the BAss.
        /// </summary>
        public BAssView()
        {
            InitializeComponent();
        }
    }
}
