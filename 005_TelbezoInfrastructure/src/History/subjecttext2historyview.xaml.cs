using System.Windows.Controls;

namespace Telbezo.Infrastructure.History;

public partial class SubjectText2HistoryView : UserControl
{
    /// <summary>
    /// Only loads the XAML; the view model is bound by convention.
    /// </summary>
    public SubjectText2HistoryView()
    {
        InitializeComponent();
    }
}
