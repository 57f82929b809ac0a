using System.Windows.Controls;

namespace Telbezo.Infrastructure.History;

public partial class SubjectTextHistoryView : UserControl
{
    /// <summary>
    /// Only the layout grid from the matching XAML is bound here.
    /// </summary>
    public SubjectTextHistoryView()
    {
        InitializeComponent();
    }
}
