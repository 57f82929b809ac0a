/*
 * Code-behind for a WPF UserControl whose constructor only loads its XAML markup through
 * InitializeComponent.
 */
using System.Windows.Controls;
namespace Telbezo.Module.Care;

public partial class EngagementEntryControl
    : UserControl
{
    public EngagementEntryControl()
    {
        InitializeComponent();
    }
}
