/*
 * Code-behind for a WPF user control; its constructor only runs InitializeComponent, which builds
 * the control's content from its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Module.Administration.Kpv
{
    /// <summary>
    ///     Interaction logic for ContributionsSettingsEditView.xaml
    /// </summary>
    public partial class ContributionsSettingsEditView : UserControl
    {
        public ContributionsSettingsEditView()
        {
            InitializeComponent();
        }
    }
}
