using System.Windows.Controls;

namespace Telbezo.Module.Care
{
    /// <summary>
    /// Interaction logic for PlanEditPlanTasksView.xaml
    /// </summary>
    public partial class PlanEditPlanTasksView : UserControl
    {
        public PlanEditPlanTasksView()
        {
            InitializeComponent();
        }
    }
}
