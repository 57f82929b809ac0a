using System.Windows.Controls;

namespace Telbezo.Module.Care
{
    /// <summary>
    /// Interaction logic for StandardView.xaml
    /// </summary>
    public partial class StandardView : UserControl
    {
        public StandardView()
        {
            InitializeComponent();
        }
    }
}
