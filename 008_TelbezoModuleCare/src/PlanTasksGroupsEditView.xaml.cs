using System.Windows.Controls;

namespace Telbezo.Module.Care
{
    /// <summary>
    /// Interaction logic for PlanTasksGroupsEditView.xaml
    /// </summary>
    public partial class PlanTasksGroupsEditView : UserControl
    {
        public PlanTasksGroupsEditView()
        {
            InitializeComponent();
        }
    }
}
