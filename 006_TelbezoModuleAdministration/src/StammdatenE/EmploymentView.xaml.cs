/*
 * Code-behind for a WPF user control; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Administration.StammdatenE
{
    public partial class EmploymentView : UserControl
    {
        public EmploymentView() => InitializeComponent();
    }
}
