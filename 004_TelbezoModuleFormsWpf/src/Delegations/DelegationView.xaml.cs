/*
 * Code-behind for the delegation view; it only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.Delegations
{
    public partial class DelegationView : UserControl
    {
        public DelegationView()
        {
            InitializeComponent();
        }
    }
}
