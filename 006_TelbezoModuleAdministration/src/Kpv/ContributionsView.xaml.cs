/*
 * Code-behind for a WPF user control; the constructor just calls InitializeComponent to build the
 * control from markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Module.Administration.Kpv
{
    /// <summary>
    /// Interaction logic for ContributionsView.xaml
    /// </summary>
    public partial class ContributionsView : UserControl
    {
        public ContributionsView()
        {
            InitializeComponent();
        }
    }
}
