using System.Windows.Controls;

namespace Telbezo.Infrastructure.History;

public partial class SubjectTextHistoryView : UserControl
{
    /// <summary>
    /// Only loads the XAML; the view model is bound by convention.
    /// </summary>
    public SubjectTextHistoryView()
    {
        InitializeComponent();
    }
}
