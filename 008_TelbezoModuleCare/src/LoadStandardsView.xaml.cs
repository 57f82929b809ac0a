using System.Windows.Controls;

namespace Telbezo.Module.Care
{
    /// <summary>
    /// Interaction logic for LoadStandardsView.xaml
    /// </summary>
    public partial class LoadStandardsView : UserControl
    {
        public LoadStandardsView()
        {
            InitializeComponent();
        }
    }
}
