/*
 * Code-behind for a WPF user control that only loads its XAML.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Navigation
{
    public partial class NavigationTabsView : UserControl
    {
        public NavigationTabsView()
        {
            InitializeComponent();
        }
    }
}
