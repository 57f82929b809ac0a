using System.Windows.Controls;

namespace Telbezo.Infrastructure.History;

public partial class SubjectTextHistory2View : UserControl
{
    /// <summary>
    /// Only loads the XAML; the view model is bound by convention.
    /// </summary>
    public SubjectTextHistory2View()
    {
        InitializeComponent();
    }
}
