/*
 * Code-behind for a WPF user control whose constructor only calls InitializeComponent to build the
 * control from its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Module.Administration.Kpv
{
    /// <summary>
    ///     Interaction logic for ContributionsExportView.xaml
    /// </summary>
    public partial class ContributionsExportView : UserControl
    {
        public ContributionsExportView()
        {
            InitializeComponent();
        }
    }
}
