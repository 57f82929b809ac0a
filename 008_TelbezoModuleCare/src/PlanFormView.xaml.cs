using System.Windows.Controls;

namespace Telbezo.Module.Care
{
    /// <summary>
    /// Interaction logic for PlanFormView.xaml
    /// </summary>
    public partial class PlanFormView : UserControl
    {
        public PlanFormView()
        {
            InitializeComponent();
        }
    }
}
