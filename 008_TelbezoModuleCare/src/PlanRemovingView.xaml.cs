using System.Windows.Controls;

namespace Telbezo.Module.Care
{
    /// <summary>
    /// Interaction logic for PlanRemovingView.xaml
    /// </summary>
    public partial class PlanRemovingView : UserControl
    {
        public PlanRemovingView()
        {
            InitializeComponent();
        }
    }
}
