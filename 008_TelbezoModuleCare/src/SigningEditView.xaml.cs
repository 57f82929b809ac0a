using System.Windows.Controls;

namespace Telbezo.Module.Care
{
    /// <summary>
    /// Interaction logic for SigningEditView.xaml
    /// </summary>
    public partial class SigningEditView : UserControl
    {
        public SigningEditView()
        {
            InitializeComponent();
        }
    }
}
