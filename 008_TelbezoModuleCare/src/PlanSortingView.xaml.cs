using System.Windows.Controls;

namespace Telbezo.Module.Care
{
    /// <summary>
    /// Interaction logic for PlanSortingView.xaml
    /// </summary>
    public partial class PlanSortingView : UserControl
    {
        public PlanSortingView()
        {
            InitializeComponent();
        }
    }
}
