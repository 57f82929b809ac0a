using System.Windows.Controls;

namespace Telbezo.Module.Care
{
    /// <summary>
    /// Interaction logic for PlanEditReasonView.xaml
    /// </summary>
    public partial class PlanEditReasonView : UserControl
    {
        public PlanEditReasonView()
        {
            InitializeComponent();
        }
    }
}
