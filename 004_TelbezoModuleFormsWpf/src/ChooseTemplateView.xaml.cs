using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf;

/// <summary>
/// Dialog content of ChooseTemplateViewModel: earlier reports to start from, the blocked ones shown
/// disabled.
/// </summary>
public partial class ChooseTemplateView : UserControl
{
    public ChooseTemplateView()
    {
        InitializeComponent();
    }
}
