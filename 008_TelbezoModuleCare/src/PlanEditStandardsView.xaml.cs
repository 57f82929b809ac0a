using System.Windows.Controls;

namespace Telbezo.Module.Care
{
    /// <summary>
    /// Interaction logic for PlanEditStandardsView.xaml
    /// </summary>
    public partial class PlanEditStandardsView : UserControl
    {
        public PlanEditStandardsView()
        {
            InitializeComponent();
        }
    }
}
