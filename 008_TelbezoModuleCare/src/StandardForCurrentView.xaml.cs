using System.Windows.Controls;

namespace Telbezo.Module.Care
{
    /// <summary>
    /// Interaction logic for StandardForCurrentView.xaml
    /// </summary>
    public partial class StandardForCurrentView : UserControl
    {
        public StandardForCurrentView()
        {
            InitializeComponent();
        }
    }
}
