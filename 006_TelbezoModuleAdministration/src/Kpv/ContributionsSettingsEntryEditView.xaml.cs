/*
 * Code-behind for a WPF user control whose only logic is the constructor calling
 * InitializeComponent to load its markup-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Module.Administration.Kpv
{
    /// <summary>
    ///     Interaction logic for ContributionsSettingsEntryEditView.xaml
    /// </summary>
    public partial class ContributionsSettingsEntryEditView : UserControl
    {
        public ContributionsSettingsEntryEditView()
        {
            InitializeComponent();
        }
    }
}
