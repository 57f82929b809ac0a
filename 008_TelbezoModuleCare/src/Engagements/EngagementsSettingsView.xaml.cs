/*
 * Code-behind for the engagements settings control; it only loads the XAML.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Care.Engagements;

public partial class EngagementsSettingsView : UserControl
{
    public EngagementsSettingsView()
    {
        InitializeComponent();
    }
}
