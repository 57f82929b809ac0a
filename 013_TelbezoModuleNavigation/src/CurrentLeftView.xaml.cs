/*
 * Code-behind for a WPF user control that only loads its XAML.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Navigation
{
    public partial class CurrentLeftView : UserControl
    {
        public CurrentLeftView()
        {
            InitializeComponent();
        }
    }
}
