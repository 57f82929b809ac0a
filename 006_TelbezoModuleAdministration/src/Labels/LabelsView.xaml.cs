using System.Windows.Controls;

namespace Telbezo.Module.Administration.Labels;

/// <summary>
///     Interaction logic for LabelsView.xaml
/// </summary>
public partial class LabelsView : UserControl
{
    /// <summary>
    /// Code-behind for the label view; its logic lives in LabelsViewModel.
    /// </summary>
    public LabelsView()
    {
        InitializeComponent();
    }
}
