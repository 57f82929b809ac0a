using System.Windows.Controls;

namespace Telbezo.Infrastructure.History;

public partial class SubjectText2HistoryView : UserControl
{
    /// <summary>
    /// Only the empty view with the matching XAML is bound here.
    /// </summary>
    public SubjectText2HistoryView()
    {
        InitializeComponent();
    }
}
