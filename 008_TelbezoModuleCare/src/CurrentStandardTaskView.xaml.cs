using System.Windows.Controls;

namespace Telbezo.Module.Care
{
    /// <summary>
    /// Interaction logic for CurrentStandardTaskView.xaml
    /// </summary>
    public partial class CurrentStandardTaskView : UserControl
    {
        public CurrentStandardTaskView()
        {
            InitializeComponent();
        }
    }
}
