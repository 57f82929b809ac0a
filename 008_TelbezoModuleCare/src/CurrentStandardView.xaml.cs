using System.Windows.Controls;

namespace Telbezo.Module.Care
{
    /// <summary>
    /// Interaction logic for CurrentStandardView.xaml
    /// </summary>
    public partial class CurrentStandardView : UserControl
    {
        public CurrentStandardView()
        {
            InitializeComponent();
        }
    }
}
