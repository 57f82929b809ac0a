using System.Windows.Controls;

namespace Telbezo.Infrastructure.History;

public partial class SubjectTextHistory2View : UserControl
{
    /// <summary>
    /// Only the empty view with the matching XAML is bound here.
    /// </summary>
    public SubjectTextHistory2View()
    {
        InitializeComponent();
    }
}
