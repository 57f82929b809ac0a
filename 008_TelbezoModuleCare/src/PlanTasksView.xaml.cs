using System.Windows.Controls;

namespace Telbezo.Module.Care
{
    /// <summary>
    /// Interaction logic for PlanTasksView.xaml
    /// </summary>
    public partial class PlanTasksView : UserControl
    {
        public PlanTasksView()
        {
            InitializeComponent();
        }
    }
}
